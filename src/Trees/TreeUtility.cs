/*
 * Walks a tree depth-first, visiting each node before its children. Each node goes to a visitor
 * along with its depth, whether it is the last of its siblings, and the value its parent's visit
 * returned. That returned value flows down as recursiveData, and a null return stops the descent
 * below the node. Print and Where wrap this walk with a visitor that builds text and one that
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Trees.Visitors;

namespace Renlerio.Core.Trees
{
    public static class TreeUtility
    {
        /// <summary>
        /// The root is depth 0 and nodes deeper than the limit are skipped, so the default of 10
        /// visits eleven levels.
        /// </summary>
        private const int DefaultMaxDepth = 10;

        public static string Print<TNode>(
            TNode node, 
            Func<TNode, List<TNode>> getChildren,
            Func<TNode, string> getNodeText = null,
            int maxDepth = DefaultMaxDepth)
            where TNode : class
        {
            var visitor = new PrintTreeVisitor<TNode>(getNodeText);
            // The empty string is the root's line prefix, which PrintTreeVisitor extends level by
            // level.
            Visit(node, getChildren, visitor, recursiveData: string.Empty, maxDepth: maxDepth);
            return visitor.Output.ToString();
        }

        public static List<TNode> Where<TNode>(
            TNode node,
            Func<TNode, IEnumerable<TNode>> getChildren,
            Func<TNode, bool> predicate,
            int maxDepth = DefaultMaxDepth)
            where TNode : class
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            var list = new List<TNode>();
            var visitor = new WhereTreeVisitor<TNode>(predicate, list);
            Visit(node, getChildren, visitor, maxDepth: maxDepth);
            return list;
        }

        public static void Visit<TNode>(
            TNode node,
            Func<TNode, IEnumerable<TNode>> getChildren,
            ITreeVisitor<TNode> visitor,
            object recursiveData = null,
            int maxDepth = DefaultMaxDepth)
            where TNode : class
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            if (getChildren == null)
            {
                throw new ArgumentNullException(nameof(getChildren));
            }

            // The root has no siblings, so it counts as the last child.
            VisitRecursive(node, getChildren, visitor, 0, isLastChild: true, recursiveData: recursiveData, maxDepth: maxDepth);
        }

        private static void VisitRecursive<TNode>(
            TNode node,
            Func<TNode, IEnumerable<TNode>> getChildren,
            ITreeVisitor<TNode> visitor,
            int depth,
            bool isLastChild,
            object recursiveData,
            int maxDepth)
            where TNode : class
        {
            // With maxDepth 2, for example, a node at depth 3 and everything under it are skipped.
            if (depth > maxDepth)
            {
                return;
            }

            // Null children are skipped but still take up an index, so a trailing null leaves no
            // visited sibling flagged as last.
            if (node == null)
            {
                return;
            }

            var newRecursiveData = visitor.Visit(node, depth, isLastChild, recursiveData);
            // A visitor returns null to stop the descent below this node.
            if (newRecursiveData == null)
            {
                return;
            }

            var children = getChildren(node);
            if (children != null)
            {
                var index = 0;
                // Count enumerates the children once and the loop enumerates them again, so
                // getChildren must return a sequence that yields the same items both times.
                var count = children.Count();
                foreach (var child in children)
                {
                    VisitRecursive(child, getChildren, visitor, depth + 1, isLastChild: index == (count - 1), recursiveData: newRecursiveData, maxDepth: maxDepth);
                    index++;
                }
            }
        }
    }
}
