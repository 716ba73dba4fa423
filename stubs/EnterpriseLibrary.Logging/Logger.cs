// Stand-in for Enterprise Library Logging (Microsoft.Practices.EnterpriseLibrary.Logging), which no
// registry serves: only what LogHelper calls. Entries go to System.Diagnostics.Trace; Web.config routes
// Trace to the site's log file.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public ICollection<string> Categories { get; } = new List<string>();
        public TraceEventType Severity { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
    }

    public static class Logger
    {
        public static void Write(LogEntry log)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} [{2}] {3}{4}{5}", DateTime.Now, log.Severity,
                string.Join(", ", log.Categories), log.Title, Environment.NewLine, log.Message));
        }
    }
}
