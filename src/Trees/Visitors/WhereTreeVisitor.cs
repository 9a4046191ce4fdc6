using System;
using System.Collections.Generic;

namespace Renlerio.Core.Trees.Visitors
{
    public class WhereTreeVisitor<TNode> : ITreeVisitor<TNode> where TNode : class
    {
        private readonly Func<TNode, bool> _predicate;

        public WhereTreeVisitor(Func<TNode, bool> predicate, List<TNode> results = null)
        {
            _predicate = predicate;
            Results = results ?? new List<TNode>();
        }

        public List<TNode> Results { get; }

        /// <summary>
        /// Returns the node, never null, so the descent goes on; filtering needs no per-branch
        /// state. Results accumulate in visit order, parent before its children.
        /// </summary>
        public object Visit(TNode node, int depth, bool isLastChild, object recursiveData)
        {
            if (_predicate(node))
            {
                Results.Add(node);
            }

            return node;
        }
    }
}
