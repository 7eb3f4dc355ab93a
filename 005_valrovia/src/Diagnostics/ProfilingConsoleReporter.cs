/*
 * Turns a sample tree into indented text and writes it to the Unity console at the level the
 * sample asks for. The tree is printed depth first, with children sorted by total time, each line
 * showing its share of the parent, total time, calls and any over-budget count. Stack traces on
 * plain logs are turned off while writing and restored afterwards. On WebGL, reports over 1024
 * characters are cut into chunks at line breaks.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Debug = UnityEngine.Debug;
using UnityEngine;
using VALROVIA.Extensions;

namespace VALROVIA.Diagnostics {
    public class ProfilingConsoleReporter : IProfilingReporter {

        private ProfilingSample reportRoot;

        public void Report(ProfilingSample sample) {

            // Only LogType.Log is changed, so warnings and errors keep their stack traces.
            var trace = Application.GetStackTraceLogType(LogType.Log);
            Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);

            String report = CreateReport(sample);

            // Levels with no case here, such as None, still build the report but log nothing.
            switch (sample.GetReport()) {
                case ProfilingReport.Log:
                    Log(report, Debug.Log);
                    break;
                case ProfilingReport.Warning:
                    Log(report, Debug.LogWarning);
                    break;
                case ProfilingReport.Error:
                    Log(report, Debug.LogError);
                    break;
            }

            Application.SetStackTraceLogType(LogType.Log, trace);
        }

        private void Log(String report, System.Action<String> Log) {
            // Splitting happens only on WebGL; other platforms log the whole report at once.
            if (report.Length > 1024 * 1 && Application.platform == RuntimePlatform.WebGLPlayer) {
                var lines = Split(report, 1024 * 1, '\n');
                while (lines.MoveNext()) {
                    Log(lines.Current);
                }
            }
            else {
                Log(report);
            }
        }

        private IEnumerator<String> Split(String Log, Int32 MaxLength, params Char[] separator) {
            var lines = Log.Split(separator);
            var buffer = new StringBuilder();
            for (var i = 0; i < lines.Length; i++) {
                buffer.Append(lines[i]).Append("\n");
                // Flushes on the last line or when the next line would pass MaxLength. With
                // MaxLength 10 and lines "abcd" and "efgh", the buffer stays 5 long and 5 + 4 = 9
                // fits, so both go out as one chunk "abcd\nefgh\n". A single line longer than
                // MaxLength is still sent whole.
                if (i == (lines.Length - 1) || buffer.Length + lines[i + 1].Length > MaxLength) {
                    var value = buffer.ToString();
                    buffer.Clear();
                    yield return value;
                }
            }
        }

        public String CreateReport(ProfilingSample sample) {
            reportRoot = sample;

            // The builder is shared between calls and emptied after each report.
            String result = AppendSample(reportBuilder, sample).ToString();
            reportBuilder.Clear();

            return result;
        }

        StringBuilder reportBuilder = new StringBuilder();

        public StringBuilder AppendSample(StringBuilder builder, ProfilingSample sample) {
            return AppendSample(builder, sample, sample, 0);
        }
        private StringBuilder AppendSample(StringBuilder builder, ProfilingSample sample, ProfilingSample parent, Int32 indent) {
            
            Int32 children = sample.childrenMap.Count;
            // Share of the parent's total time. The root is passed as its own parent, so it shows
            // 100; a parent time of 0 gives NaN or infinity.
            Double percent = 100.0 * sample.time / parent.time;
            // The root is recognised by name, so any sample named "Session" is printed as a root.
            Boolean root = sample.name == ProfilingSession.Name;
            
            builder.AppendMany(indent, "    ").Append("> ");

            if (root) {
                // Shows now minus the root's last call duration, that is, roughly when the session
                // started.
                var startTime = System.DateTime.Now.Subtract(TimeSpan.FromMilliseconds(sample.timeCall));
                startTime.ToString(System.Globalization.CultureInfo.CurrentUICulture);
                builder.Append(' ').Append(startTime); 
            }
            else {
                // Arguments are placed by index: percent, then time ({2}), then calls ({1}). For
                // example, 250 ms of a 1000 ms parent over 12 calls prints "25.00% (0250 ms)
                // (00012x) ".
                builder.Append(String.Format("{0:00.00}% ({2:0000} ms) ({1:00000}x) ", percent, sample.calls, sample.time));
                builder.Append(sample.name).Append(' ');
                builder.AppendWhere(false, String.Format("(last: {0:0000} ms) (max: {1:0000} ms) ", sample.timeCall, sample.timeCallMax));
                // Unity rich text colours the budget warning yellow in the console.
                builder.AppendWhere(sample.callsOutOfBudget > 0, String.Format("<color=yellow>-> ({0:00000}x > {1:0000} ms budget)!!</color>", sample.callsOutOfBudget, sample.callBudget));
            }
            
            if (children > 0) {
                builder.AppendLine();
                var index = 0;
                foreach (var child in sample.childrenMap.Values.OrderByDescending(c => c.time)) {
                    // A newline goes between siblings but not after the last one, so the caller's
                    // layout stays even.
                    AppendSample(builder, child, sample, indent + 1).AppendWhere(index < children - 1, '\n');
                    index++;
                }
            }

            return builder;
        }

        public void Dispose() {
            reportBuilder.Clear();
            reportRoot = null;
        }
    }
}
