/*
 * Extends the shared multi-entity view model for an ExpressionStat with an editable expression
 * child. SetModel and GetModel first run their base versions for the common fields, then convert
 * Expression to and from its view model.
 */
using ZenreVex.Model;

namespace ZenreVex.Common
{
    public class ExpressionStatViewModel : MultiEntityViewModel<ExpressionStat>
    {
        private StatisticalExpressionViewModel expression;

        public ExpressionStatViewModel(ExpressionStat model) : base(model)
        {
        }

        public override void SetModel(ExpressionStat model)
        {
            base.SetModel(model);
            // ShouldBeDouble makes verification accept only a result that parses as a number.
            Expression = new StatisticalExpressionViewModel(model.Expression) { ShouldBeDouble = true };
        }

        public override ExpressionStat GetModel(ExpressionStat model)
        {
            base.GetModel(model);
            model.Expression = Expression.GetModel();
            return model;
        }

        public StatisticalExpressionViewModel Expression
        {
            get
            {
                return this.expression;
            }
            set
            {
                this.expression = value;
                RaisePropertyChanged(nameof(Expression));
            }
        }
    }
}
