using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Renlerio.Core.Tests
{
    /// <summary>
    /// The caller's part: a logger that keeps every message it is given.
    /// </summary>
    public class ListLogger<T> : ILogger<T>
    {
        public List<string> Messages { get; } = new List<string>();

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            Messages.Add(formatter(state, exception));
        }
    }
}
