/*
 * Contract for converting one value of TIn into a TOut.
 */
namespace Common {
	public interface IConverter<TIn, TOut> {
		TOut Convert(TIn obj);
	}
}
