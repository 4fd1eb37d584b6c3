// Stands in for Entity Framework 6 (not servable here with a working SQLite provider) over SQLite: SQL null semantics for LINQ-to-objects.
using System.Linq.Expressions;

namespace System.Data.Entity.Core;

/// <summary>Rewrites a query so that a member or method reached through null gives null (value types lifted to Nullable),
/// comparisons with null are false and a lambda's null result becomes its type's default, as the database answers, instead
/// of a NullReferenceException.</summary>
internal sealed class DatabaseNulls : ExpressionVisitor
{
    public static Expression Rewrite(Expression aQuery)
    {
        try
        {
            return Restore(new DatabaseNulls().Visit(aQuery), aQuery.Type);
        }
        catch (Exception lError) when (lError is ArgumentException or InvalidOperationException)
        {
            // When the rewrite cannot be built, the query runs unchanged as plain LINQ-to-objects,
            // so a member reached through null throws NullReferenceException; EF6 translates the
            // query to SQL and would give null there.
            return aQuery;
        }
    }

    public override Expression Visit(Expression aNode) => aNode switch
    {
        null => null,
        MemberExpression or MethodCallExpression or BinaryExpression or LambdaExpression or ParameterExpression or ConstantExpression
            or UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked or ExpressionType.Not or ExpressionType.Negate or ExpressionType.Quote }
            => base.Visit(aNode),
        _ => new Strict(this, aNode).Visit(aNode)
    };

    protected override Expression VisitLambda<T>(Expression<T> aNode) => aNode.Update(Restore(Visit(aNode.Body), aNode.Body.Type), aNode.Parameters);

    protected override Expression VisitMember(MemberExpression aNode)
    {
        if (aNode.Expression == null)
        {
            return aNode;
        }
        var lInner = Visit(aNode.Expression);
        if (lInner.Type != aNode.Expression.Type)
        {
            return Guard(new[] { lInner }, Expression.MakeMemberAccess(Expression.Property(lInner, "Value"), aNode.Member), aNode.Type);
        }
        if (Nullable.GetUnderlyingType(lInner.Type) != null)
        {
            return aNode.Member.Name switch
            {
                "Value" => lInner,
                "HasValue" => Expression.NotEqual(lInner, Expression.Constant(null, lInner.Type)),
                _ => aNode.Update(lInner)
            };
        }
        return CanBeNull(lInner) ? Guard(new[] { lInner }, aNode.Update(lInner), aNode.Type) : aNode.Update(lInner);
    }

    protected override Expression VisitMethodCall(MethodCallExpression aNode)
    {
        var lTests = new List<Expression>();
        var lObject = aNode.Object == null ? null : Visit(aNode.Object);
        if (lObject != null && (lObject.Type != aNode.Object.Type || CanBeNull(lObject)))
        {
            lTests.Add(lObject);
            lObject = lObject.Type != aNode.Object.Type ? Expression.Property(lObject, "Value") : lObject;
        }
        var lArguments = aNode.Arguments.Select(Visit).ToList();
        for (var i = 0; i < lArguments.Count; i++)
        {
            if (lArguments[i].Type != aNode.Arguments[i].Type)
            {
                lTests.Add(lArguments[i]);
                lArguments[i] = Expression.Property(lArguments[i], "Value");
            }
        }
        return Guard(lTests, aNode.Update(lObject, lArguments), aNode.Type);
    }

    protected override Expression VisitBinary(BinaryExpression aNode)
    {
        var lLeft = Visit(aNode.Left);
        var lRight = Visit(aNode.Right);
        if (lLeft.Type != aNode.Left.Type || lRight.Type != aNode.Right.Type)
        {
            try
            {
                return Expression.MakeBinary(aNode.NodeType, Lift(lLeft), Lift(lRight), false, aNode.Method);
            }
            catch (Exception lError) when (lError is ArgumentException or InvalidOperationException)
            {
            }
        }
        return aNode.Update(Restore(lLeft, aNode.Left.Type), aNode.Conversion, Restore(lRight, aNode.Right.Type));
    }

    protected override Expression VisitUnary(UnaryExpression aNode)
    {
        var lOperand = Visit(aNode.Operand);
        if (aNode.NodeType == ExpressionType.Quote || lOperand.Type == aNode.Operand.Type)
        {
            return aNode.Update(lOperand);
        }
        return aNode.NodeType is ExpressionType.Not or ExpressionType.Negate
            ? Expression.MakeUnary(aNode.NodeType, lOperand, null)
            : Expression.Convert(lOperand, LiftType(aNode.Type));
    }

    private static bool CanBeNull(Expression aNode) =>
        !aNode.Type.IsValueType && aNode is not ParameterExpression && !(aNode is ConstantExpression { Value: not null });

    private static Type LiftType(Type aType) =>
        aType.IsValueType && Nullable.GetUnderlyingType(aType) == null && aType != typeof(void) ? typeof(Nullable<>).MakeGenericType(aType) : aType;

    private static Expression Lift(Expression aNode) => LiftType(aNode.Type) == aNode.Type ? aNode : Expression.Convert(aNode, LiftType(aNode.Type));

    private static Expression Guard(IEnumerable<Expression> aMaybeNull, Expression aAccess, Type aType)
    {
        var lTest = aMaybeNull.Select(e => (Expression)Expression.Equal(e, Expression.Constant(null, e.Type))).Aggregate((Expression)null, (a, b) => a == null ? b : Expression.OrElse(a, b));
        return lTest == null || aType == typeof(void) ? aAccess : Expression.Condition(lTest, Expression.Default(LiftType(aType)), Lift(aAccess));
    }

    private static Expression Restore(Expression aNode, Type aType) =>
        aNode.Type == aType ? aNode : aNode.Type == LiftType(aType) ? Expression.Call(aNode, "GetValueOrDefault", Type.EmptyTypes) : Expression.Convert(aNode, aType);

    /// <summary>Any other node gets its children back in their own types.</summary>
    private sealed class Strict : ExpressionVisitor
    {
        private readonly DatabaseNulls _owner;
        private Expression _top;

        public Strict(DatabaseNulls aOwner, Expression aTop)
        {
            _owner = aOwner;
            _top = aTop;
        }

        public override Expression Visit(Expression aNode)
        {
            if (aNode != null && aNode == _top)
            {
                _top = null;
                return base.Visit(aNode);
            }
            return aNode == null ? null : Restore(_owner.Visit(aNode), aNode.Type);
        }
    }
}
