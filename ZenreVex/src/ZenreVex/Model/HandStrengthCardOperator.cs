using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The logical operator between two items of a <see cref="HandStrengthCard"/>.
    /// </summary>
    [ProtoContract]
    public class HandStrengthCardOperator : ProtoObject
    {
        [ProtoMember(1)]
        public HandStrengthOperators Operator;

        public string ToExpression()
        {
            switch (Operator)
            {
                case HandStrengthOperators.And:
                    return " && ";
                case HandStrengthOperators.Not:
                    return "!";
                case HandStrengthOperators.AndNot:
                    return " && !";
                case HandStrengthOperators.OrNot:
                    return " || !";
                default:
                    return " || ";
            }
        }
    }
}
