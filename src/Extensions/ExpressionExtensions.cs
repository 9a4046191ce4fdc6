/*
 * Turns a property-access lambda into a dotted name or a list of path segments by walking member
 * accesses from the innermost member outward to the parameter. Both methods first unwrap a
 * conversion, so a value-type property boxed to object still resolves. Both also handle indexer
 * calls by taking the call's first argument. A body that is not a member access gives null from
 * GetPropertyName and an empty list from GetPropertyPath.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Renlerio.Core.Extensions
{
    public static class ExpressionExtensions
    {
        const int MaxRecursion = 10;

        public static string GetPropertyName(this LambdaExpression propertyExpression)
        {
            string result = null;

            if (propertyExpression == null)
                return null;

            // For x => (object)x.Age the body is a Convert UnaryExpression whose operand is the
            // member access; otherwise the body itself must be a MemberExpression.
            MemberExpression memberExpression = (propertyExpression.Body as UnaryExpression)?.Operand as MemberExpression ?? propertyExpression.Body as MemberExpression;

            if (memberExpression != null)
            {
                int iteration = 1;

                result = memberExpression.Member.Name;

                Expression propertyParent = memberExpression.Expression;

                // Each outer member is prefixed, so x => x.Address.City yields City and then
                // Address.City; reaching the parameter x ends the walk through the final branch.
                while (propertyParent != null && iteration < MaxRecursion)
                {
                    MemberExpression currentMemberExpression = propertyParent as MemberExpression;
                    if (currentMemberExpression != null)
                    {
                        result = $"{currentMemberExpression.Member.Name}.{result}";
                        propertyParent = currentMemberExpression.Expression;
                        continue;
                    }

                    MethodCallExpression methodCallExpression = propertyParent as MethodCallExpression;
                    if (methodCallExpression != null)
                    {
                        // For x => x.Items[0].Name, the indexer's object Items and argument text 0
                        // give Items[0].Name; the walk then resumes from the parent of Items,
                        // because Items is already named.
                        result = $"{(methodCallExpression.Object as MemberExpression)?.Member.Name}[{methodCallExpression.Arguments[0]}].{result}";
                        propertyParent = (methodCallExpression.Object as MemberExpression)?.Expression;
                        continue;
                    }

                    propertyParent = null;
                }
            }

            return result;
        }

        public static List<string> GetPropertyPath(this LambdaExpression propertyExpression)
        {
            List<string> result = new List<string>();

            if (propertyExpression == null)
                return null;

            MemberExpression memberExpression = (propertyExpression.Body as UnaryExpression)?.Operand as MemberExpression ?? propertyExpression.Body as MemberExpression;

            if (memberExpression != null)
            {
                int iteration = 1;

                result.Add(memberExpression.Member.Name);

                Expression propertyParent = memberExpression.Expression;

                while (propertyParent != null && iteration < MaxRecursion)
                {
                    MemberExpression currentMemberExpression = propertyParent as MemberExpression;
                    if (currentMemberExpression != null)
                    {
                        result.Insert(0, currentMemberExpression.Member.Name);
                        propertyParent = currentMemberExpression.Expression;
                        continue;
                    }

                    MethodCallExpression methodCallExpression = propertyParent as MethodCallExpression;
                    if (methodCallExpression != null)
                    {
                        // The indexer argument becomes its own segment, and the walk continues
                        // into the indexed object, so x => x.Items[0].Name yields Items, 0, Name.
                        result.Insert(0, $"{methodCallExpression.Arguments[0]}");
                        propertyParent = methodCallExpression.Object;
                        continue;
                    }

                    propertyParent = null;
                }
            }

            return result;
        }
    }
}
