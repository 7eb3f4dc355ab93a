/*
 * StringBuilder helpers that return the builder so calls can be chained. They repeat a value a
 * given number of times or append it only when a condition holds.
 */
using System;
using System.Text;

namespace VALROVIA.Extensions {
    
    public static class StringBuilderExtensions {
        /// <summary>
        /// Where StringBuilder has its own instance Clear, C# calls that instead of this extension.
        /// </summary>
        public static void Clear(this StringBuilder builder) {
            builder.Length = 0;
        }

        public static StringBuilder AppendMany(this StringBuilder builder, int times, string value) {
            // A count of zero or less appends nothing.
            for (int i = 0; i < times; i++) builder.Append(value);
            return builder;
        }
        public static StringBuilder AppendMany(this StringBuilder builder, int times, char value) {
            for (int i = 0; i < times; i++) builder.Append(value);
            return builder;
        }

        /// <summary>
        /// The predicate is evaluated once per call; the builder is returned whether or not
        /// anything was appended.
        /// </summary>
        public static StringBuilder AppendWhere(this StringBuilder builder, Func<bool> predicate, string value) {
            if (predicate()) builder.Append(value);
            return builder;
        }
        public static StringBuilder AppendWhere(this StringBuilder builder, bool condition, string value) {
            if (condition) builder.Append(value);
            return builder;
        }
        public static StringBuilder AppendWhere(this StringBuilder builder, bool condition, char value) {
            if (condition) builder.Append(value);
            return builder;
        }
    }
}
