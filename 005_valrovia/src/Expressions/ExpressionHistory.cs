/*
 * Keeps a bounded list of expressions stored as printed strings, and each read parses a string
 * back into a new Expression. Push appends and drops the oldest entry once over capacity. Set
 * overwrites one entry and discards every later one. Pop and Peek read the newest entry, and both
 * throw on an empty history.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace valrovia.Expressions {
    public class ExpressionHistory {

        private List<string> history;
        /// <summary>
        /// The initializer of 10 is always replaced by the constructor's argument.
        /// </summary>
        private int capacity = 10;

        public ExpressionHistory(int capacity) {

            this.capacity = capacity;
            history = new List<string>();

        }

        public int Size {
            get {
                return history.Count;
            }
        }

        public void Clear() {
            history.Clear();
        }

        public void Push(Expression expression) {

            history.Add(expression.Print());

            // Example: with capacity 3 and three entries, a fourth push removes index 0 and leaves
            // three.
            if (history.Count > capacity) {
                history.RemoveAt(0);
            }
        }

        public void Set(int index, Expression expression) {
            if (index < 0 || index >= history.Count) {
                throw new ArgumentException("Invalid index");
            }

            history[index] = expression.Print();

            // Example: with 5 entries and index 1, l = 3, so indices 2 to 4 are removed and 2
            // entries remain.
            int l = (history.Count - 1) - index;
            if (l > 0) {
                history.RemoveRange(index + 1, l);
            }
        }

        public Expression Pop() {

            if (history.Count == 0) {
                throw new InvalidOperationException("The history is empty");
            }

            var last = history.Last();
            history.RemoveAt(history.Count - 1);

            // Each call returns a freshly parsed Expression, so changing it does not alter the
            // stored string.
            return new Expression(last);
        }

        public Expression Peek() {

            if (history.Count == 0) {
                throw new InvalidOperationException("History is empty");
            }

            return new Expression(history.ElementAt(history.Count - 1));
        }

        public Expression Peek(int index) {

            if (index < 0 || index >= history.Count) {
                throw new ArgumentException("Invalid index");
            }

            return new Expression(history[index]);
        }
    }
}
