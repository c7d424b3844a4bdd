using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using UnityEngine;

public static class UnityPython
{
    /// <summary>
    /// Builds an IronPython engine whose stdout goes to Debug.Log and stderr to Debug.LogError, one
    /// line per call.
    /// </summary>
    public static ScriptEngine CreateEngine(IDictionary<string, object> options = null)
    {
        var engine = Python.CreateEngine(options);
        var stdout = new MemoryStream();
        var stdoutwriter = new UnityLogWriter(Debug.Log, stdout);
        // The writer must be passed with its stream so Python output goes through UnityLogWriter's
        // line splitting.
        engine.Runtime.IO.SetOutput(stdout, stdoutwriter);
        var stderr = new MemoryStream();
        var stderrwriter = new UnityLogWriter(Debug.LogError, stderr);
        engine.Runtime.IO.SetErrorOutput(stderr, stderrwriter);

        // Loads every assembly that declares a type under the UnityEngine prefix so scripts can
        // import those types.
        foreach (var ns in GetAssembliesInNamespace("UnityEngine"))
        {
            engine.Runtime.LoadAssembly(ns);
        }

        return engine;
    }

    /// <summary>
    /// Matches by prefix, so "UnityEngineX" would match as well. GetTypes can throw on assemblies
    /// whose types fail to load.
    /// </summary>
    private static IEnumerable<System.Reflection.Assembly> GetAssembliesInNamespace(string prefix)
    {
        return AppDomain.CurrentDomain
                        // get all assemblies in current domain
                        .GetAssemblies()
                        // get all types in each assembly
                        .SelectMany(t => t.GetTypes())
                        // filter types by desired namespace
                        .Where(t => t.Namespace != null
                                && t.Namespace.StartsWith(prefix))
                        // get assembly for each type
                        .Select(t => t.Assembly)
                        // make assemblies distinct
                        .Distinct();
    }
}
