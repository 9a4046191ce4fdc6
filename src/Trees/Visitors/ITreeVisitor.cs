namespace Renlerio.Core.Trees.Visitors
{
    /// <summary>
    /// Visitor called for each node of a tree. The value it returns is handed to the node's
    /// children as recursiveData, and returning null stops the descent.
    /// </summary>
    public interface ITreeVisitor<in TNode>
        where TNode : class
    {
        /// <summary>
        /// Defines the interface for the visitor actions within a tree.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="depth">The depth.</param>
        /// <param name="isLastChild">if set to <c>true</c> [is last child in parent].</param>
        /// <param name="recursiveData">To pass data from the parent method call to it's children.</param>
        /// <returns>
        /// Any recursive data you wish to pass onto the children of the current node. To stop the visit, return null.
        /// </returns>
        object Visit(TNode node, int depth, bool isLastChild, object recursiveData);
    }
}
