/*
 * Maps each token to the builder that makes its node; subclasses fill the map through Add.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Tools.AlgoCode.Nodes
{
    /// <summary>
    /// The node builders a program may call, found by their token.
    /// </summary>
    public class AlgoNodeBuilderLibrary : IAlgoNodeLibrary
    {
        private readonly Dictionary<string, AlgoNodeBuilder> builders = new Dictionary<string, AlgoNodeBuilder>();

        protected void Add(AlgoNodeBuilder builder)
        {
            // Indexer assignment, so a second builder with the same token replaces the first
            // instead of throwing.
            builders[builder.Token] = builder;
        }

        public bool Defines(string token)
        {
            return builders.ContainsKey(token);
        }

        public AlgoNode Instantiate(string token, object[] arguments)
        {
            // An unknown token throws KeyNotFoundException; Defines tells beforehand whether it
            // would.
            return builders[token].Build(arguments);
        }
    }
}
