using System;
using System.IO;
using UnityEngine;
/// <summary>
/// Forwards whatever is written to a logger one complete line at a time, holding any unfinished
/// tail until a later write ends it with a newline.
/// </summary>
public class UnityLogWriter : StreamWriter
{
    private readonly Action<string> logger;

    private string buffer = "";

    public UnityLogWriter(Action<string> logger, Stream s) : base(s)
    {
        this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public override void Write(string value)
    {
        // Keeps the underlying stream receiving the same text as the logger.
        base.Write(value); // do not omit!
                           // typically this method is used to write single characters,
                           // so a caching buffer is used instead of StringBuilder
        buffer += value;
        // Text after the last newline is kept in the buffer; "ab\ncd" logs "ab" and keeps "cd".
        var lines = buffer.Split('\n');
        for (var i = 0; i < lines.Length; i++)
        {
            if (i == lines.Length - 1)
            {
                // add last element to buffer
                buffer = lines[i];
            }
            else
            {
                logger(lines[i]);
            }
        }
    }
}
