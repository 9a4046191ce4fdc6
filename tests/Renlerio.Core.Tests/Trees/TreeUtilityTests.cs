/*
 * Checks TreeUtility's Print, Where and Visit on a small fixed tree: root with children a (which
 * has a1) and b. Node holds a name and a child list, and each call receives n => n.Children to
 * reach the children. StopBelowAVisitor records the visit order and returns null at "a" to test
 * pruning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renlerio.Core.Trees;
using Renlerio.Core.Trees.Visitors;
using Xunit;

namespace Renlerio.Core.Tests.Trees
{
    public class TreeUtilityTests
    {
        private class Node
        {
            public Node(string name, params Node[] children)
            {
                Name = name;
                Children = children.ToList();
            }

            public string Name { get; }

            public List<Node> Children { get; }

            public override string ToString() => Name;
        }

        private class StopBelowAVisitor : ITreeVisitor<Node>
        {
            public List<string> Visited { get; } = new List<string>();

            public object Visit(Node node, int depth, bool isLastChild, object recursiveData)
            {
                Visited.Add(node.Name);
                return node.Name == "a" ? null : node;
            }
        }

        private static readonly Node Root = new Node("root", new Node("a", new Node("a1")), new Node("b"));

        [Fact]
        public void PrintDrawsTheTree()
        {
            // Each level indents by three characters, and a "|" continues the line of a parent
            // that still has siblings below it. Every line, the last included, ends in a newline.
            var expected = string.Join(Environment.NewLine, "+- root", "   +- a", "   |  +- a1", "   +- b", string.Empty);

            Assert.Equal(expected, TreeUtility.Print(Root, n => n.Children));
            // maxDepth 0 prints only the root, and the third argument replaces ToString as the
            // label.
            Assert.Equal("+- ROOT" + Environment.NewLine, TreeUtility.Print(Root, n => n.Children, n => n.Name.ToUpperInvariant(), maxDepth: 0));
        }

        [Fact]
        public void WhereFindsNodesParentFirstWithinMaxDepth()
        {
            // Matches come parent before child.
            Assert.Equal(new[] { "a", "a1" }, TreeUtility.Where(Root, n => n.Children, n => n.Name.StartsWith("a")).Select(n => n.Name));
            // maxDepth 1 takes the root's children but not a1.
            Assert.Equal(new[] { "root", "a", "b" }, TreeUtility.Where(Root, n => n.Children, n => true, maxDepth: 1).Select(n => n.Name));
            // The lambdas return the result without enumerating it, so a null predicate or null
            // root must throw at the call itself.
            Assert.Throws<ArgumentNullException>(() => TreeUtility.Where(Root, n => n.Children, null));
            Assert.Throws<ArgumentNullException>(() => TreeUtility.Where<Node>(null, n => n.Children, n => true));
        }

        [Fact]
        public void VisitStopsBelowANodeWhoseVisitReturnsNull()
        {
            var visitor = new StopBelowAVisitor();

            TreeUtility.Visit(Root, n => n.Children, visitor);

            // a1 is never visited because the visit of a returned null, yet b, a sibling of a,
            // still is.
            Assert.Equal(new[] { "root", "a", "b" }, visitor.Visited);
        }
    }
}
