/*
 * Holds a hand-strength filter made of a 13 by 13 grid of preflop hand flags plus a card of
 * conditions, stored with protobuf. The deserialization hooks clear the grid before reading and
 * then recompute the full-range flag from the loaded grid. Board and hole-card dependency queries
 * go to the card, and equality is compared by serialized form.
 */
using System.Linq;
using Common;
using ZenreVex.FilterEditor;
using ProtoBuf;

namespace ZenreVex.Model
{
  [ProtoContract]
  public class HandStrengthFilter
  {
    [ProtoBeforeDeserialization]
    public void OnBeforeDeserialize()
    {
      // Dropping the constructor's 169-entry grid lets the deserialized values replace it rather
      // than be added to it.
      PreflopRange = null;
    }

    [ProtoAfterDeserialization]
    public void AfterDes()
    {
      // Overrides any stored field 2, so a single false entry makes the flag false.
      IsFullPreflopRange = !PreflopRange.Contains(false);
    }

    private bool[] preflopRange;

    [ProtoMember(1)]
    public bool[] PreflopRange
    {
      get => preflopRange;
      set => preflopRange = value;
    }

    private bool isFullPreflopRange;

    [ProtoMember(2)]
    public bool IsFullPreflopRange
    {
      get => isFullPreflopRange;
      set => isFullPreflopRange = value;
    }

    [ProtoMember(3)]
    public HandStrengthCard Card = new HandStrengthCard();

    public HandStrengthFilter()
    {
      IsFullPreflopRange = true;
      PreflopRange = new bool[13 * 13];
      for (int i = 0; i < PreflopRange.Length; i++)
      {
        PreflopRange[i] = true;
      }
    }

    public bool Alternative(HandStrengthFilter other)
    {
      return this.EqualsByProto(other);
    }

    public bool RequiresBoardHit => Card.RequiresBoardHit();

    public bool ContainsHandStrengthConditions => Card.HasHandValueConditions();

    public bool IsPartialPreflopRange
    {
      get
      {
        // Partial means at least one hand is in and one is out, so all-true, all-false or null
        // grids are not partial.
        return PreflopRange != null && PreflopRange.Any(i => i) && PreflopRange.Any(i => !i);
      }
    }

    public bool IsDefault()
    {
      // With no items or only empty cells, the filter is default exactly when the whole preflop
      // range is selected.
      if (Card.Items.Count == 0 || Card.GetAllHandStrengthCardCells().All(c => c.IsEmpty))
      {
        return IsFullPreflopRange;
      }

      return false;
    }

    public HandStrengthDescriptionView GetDescriptionView()
    {
      var viewModel = new HandStrengthCardViewModel(Card, null, null);
      viewModel.UpdateChildTreeLevels();

      return new HandStrengthDescriptionView() { DataContext = viewModel };
    }

    public bool DependsOnBoard()
    {
      return Card != null && Card.RequiresBoardHit();
    }

    public bool DependsOnHoleCardsPS()
    {
      return Card != null && Card.HasHandValueConditions();
    }
  }
}
