/*
 * Adapts a delegate to IConverter; Convert passes each input to the function given at
 * construction.
 */
namespace Common
{
    public class ConverterLambda<TIn, TOut> : IConverter<TIn, TOut>
    {
        private readonly System.Func<TIn, TOut> _func;

        public ConverterLambda(System.Func<TIn, TOut> func)
        {
            _func = func;
        }

        public TOut Convert(TIn obj)
        {
            return _func(obj);
        }
    }
}
