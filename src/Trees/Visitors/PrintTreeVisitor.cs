/*
 * Renders a tree as text. Each line is the inherited prefix, then "+- ", then the node's text,
 * which is ToString by default.
 */
using System;
using System.Text;

namespace Renlerio.Core.Trees.Visitors
{
    public class PrintTreeVisitor<TNode> : ITreeVisitor<TNode> where TNode : class
    {
        private readonly Func<TNode, string> _getNodeText;

        public PrintTreeVisitor(
            Func<TNode, string> getNodeText = null)
        {
            _getNodeText = getNodeText ?? GetNodeTextDefault;
            Output = new StringBuilder();
        }

        public StringBuilder Output { get; }

        public object Visit(TNode node, int depth, bool isLastChild, object recursiveData)
        {
            Output.Append(recursiveData);
            Output.Append("+- ");
            Output.AppendLine(_getNodeText(node));

            // Take a root R and its first child A of two. They give the lines "+- R" and "   +-
            // A". A's children get the prefix "   |  ", so a bar continues down to A's later
            // sibling.
            return recursiveData + (isLastChild ? "   " : "|  ");
        }

        private static string GetNodeTextDefault(TNode node)
        {
            return node.ToString();
        }
    }
}
