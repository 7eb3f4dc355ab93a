/*
 * Defines exceptions that carry the ActivityReport they concern, so a handler can inspect the
 * report that failed as well as the message. The base class stores the report in a read-only
 * property that every constructor sets. The two subclasses mark a report that was not sent and a
 * report with a poor structure. Each subclass constructor forwards to the base constructor with
 * the same shape. The poorly-structured subclass can also build its own message from the report's
 * fields.
 */
using System;
using System.Runtime.Serialization;
using VALROVIA.Backend.UserBackend;

namespace TalreLin.School.Reports
{
    public class ActivityReportException : Exception
    {
        public ActivityReport ActivityReport { get; }

        /// <summary>
        /// Without a message argument, Exception falls back to its default message, so only the
        /// report identifies the failure.
        /// </summary>
        public ActivityReportException(ActivityReport report)
        {
            ActivityReport = report;
        }

        public ActivityReportException(ActivityReport report, string message)
            : base(message)
        {
            ActivityReport = report;
        }

        public ActivityReportException(ActivityReport report, string message, Exception inner)
            : base(message, inner)
        {
            ActivityReport = report;
        }

        /// <summary>
        /// Passes the serialization info and context to Exception and sets the report from the
        /// separate argument.
        /// </summary>
        protected ActivityReportException(ActivityReport report, SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ActivityReport = report;
        }
    }

    [Serializable]
    public class ActivityReportNotSentException : ActivityReportException
    {
        public ActivityReportNotSentException(ActivityReport report)
            : base(report)
        {
        }

        public ActivityReportNotSentException(ActivityReport report, string message)
            : base(report, message)
        {
        }

        public ActivityReportNotSentException(ActivityReport report, string message, Exception inner)
            : base(report, message, inner)
        {
        }

        protected ActivityReportNotSentException(ActivityReport report, SerializationInfo info, StreamingContext context)
            : base(report, info, context)
        {
        }
    }

    [Serializable]
    public class PoorlyStructuredActivityReportException : ActivityReportException
    {
        /// <summary>
        /// The message is built from report.activity, report.activityConfigurationName and
        /// report.sessionName before the base constructor runs, so a null report throws
        /// NullReferenceException here instead of creating the exception.
        /// </summary>
        public PoorlyStructuredActivityReportException(ActivityReport report)
            : base(report, $"Poorly structured report: {report.activity}, {report.activityConfigurationName}, {report.sessionName}")
        {
        }

        public PoorlyStructuredActivityReportException(ActivityReport report, string message)
            : base(report, message)
        {
        }

        public PoorlyStructuredActivityReportException(ActivityReport report, string message, Exception inner)
            : base(report, message, inner)
        {
        }

        protected PoorlyStructuredActivityReportException(ActivityReport report, SerializationInfo info, StreamingContext context)
            : base(report, info, context)
        {
        }
    }
}
