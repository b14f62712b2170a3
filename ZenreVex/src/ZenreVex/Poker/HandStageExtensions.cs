/*
 * Maps Preflop to "Preflop" and every other stage to "Postflop".
 */
namespace ZenreVex.Poker
{
  public static class HandStageExtensions
  {
    public static string ToAbbr(this HandStage stage)
    {
      if (stage != HandStage.Preflop)
        return "Postflop";
      return "Preflop";
    }
  }
}
