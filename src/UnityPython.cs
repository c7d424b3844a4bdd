using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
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
        // IronPython writes to the stream, in the encoding that the output had when the engine was
        // made, so LogStream hands its text to UnityLogWriter's line splitting.
        engine.Runtime.IO.SetOutput(new LogStream(stdoutwriter, engine.Runtime.IO.OutputEncoding), stdoutwriter);
        var stderr = new MemoryStream();
        var stderrwriter = new UnityLogWriter(Debug.LogError, stderr);
        engine.Runtime.IO.SetErrorOutput(new LogStream(stderrwriter, engine.Runtime.IO.ErrorEncoding), stderrwriter);

        // Loads every assembly that declares a type under the UnityEngine prefix so scripts can
        // import those types.
        foreach (var ns in GetAssembliesInNamespace("UnityEngine"))
        {
            engine.Runtime.LoadAssembly(ns);
        }

        return engine;
    }

    /// <summary>
    /// Matches by prefix, so "UnityEngineX" would match as well. Of an assembly whose types fail to
    /// load, the types that do load are taken.
    /// </summary>
    private static IEnumerable<System.Reflection.Assembly> GetAssembliesInNamespace(string prefix)
    {
        return AppDomain.CurrentDomain
                        // get all assemblies in current domain
                        .GetAssemblies()
                        // get all types in each assembly
                        .SelectMany(t =>
                        {
                            try
                            {
                                return t.GetTypes();
                            }
                            catch (ReflectionTypeLoadException e)
                            {
                                // Nested ones are left out: their namespace is their declaring type's, and
                                // reading it can need the assembly that failed to load.
                                return e.Types.Where(type => type != null
                                                             && (type.Attributes & TypeAttributes.VisibilityMask) <= TypeAttributes.Public).ToArray();
                            }
                        })
                        // filter types by desired namespace
                        .Where(t => t.Namespace != null
                                && t.Namespace.StartsWith(prefix))
                        // get assembly for each type
                        .Select(t => t.Assembly)
                        // make assemblies distinct
                        .Distinct();
    }

    /// <summary>
    /// The Stream that IronPython writes sys.stdout or sys.stderr to, as bytes: it hands the text on
    /// to the writer.
    /// </summary>
    private class LogStream : MemoryStream
    {
        private readonly TextWriter writer;
        private readonly Encoding encoding;

        public LogStream(TextWriter writer, Encoding encoding)
        {
            this.writer = writer;
            this.encoding = encoding;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            writer.Write(encoding.GetString(buffer, offset, count));
        }
    }
}
