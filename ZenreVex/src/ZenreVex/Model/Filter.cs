/*
 * Filter holds one hand-search filter: per-street action rows, hand strength, hand options, bet
 * sizing and group id lists, all stored as protobuf members. Query helpers derive the latest
 * street with actions and the single last player action from the street data. Postflop groups,
 * board groups and bet sizing come from those derived values and fall back to config defaults when
 * the filter's own lists are empty. GetDescriptionView renders the same data as a WPF panel.
 * Subfilter checks need PrepareToSubfilterChecking to run on both filters first, because
 * IsSubfilter and IsHandOptionsOverlap read the cached fields it fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using ZenreVex.Config;
using ZenreVex.Poker;
using ZenreVex.Model.Interfaces;
using ProtoBuf;
using ZenreVex.DataView;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class Filter : MultiEntity, ICopyable<Filter>, IHasFiltersToImport
	{
		/// <summary>
		/// When true, the description prefixes every non-preflop street with the OR label, and
		/// Alternative only matches filters with the same setting.
		/// </summary>
		[ProtoMember(8)]
		public bool IsStreetsOR = false;
		/// <summary>
		/// Consulted only for locked filters with a pack id: when true, GetDescriptionView shows
		/// just the name line.
		/// </summary>
		[ProtoMember(9)]
		public bool IsAutoDescriptionHidden = false;
		
		/// <summary>
		/// Keyed by street with at most one entry each: GetStreetOptions uses SingleOrDefault,
		/// which throws on duplicates, and SetStreetOptions removes before adding. Stored order is
		/// not street order, so ordered walks go through StreetsSorted.
		/// </summary>
		[ProtoMember(1)]
		public List<StreetFilterOptions> Streets = new List<StreetFilterOptions>();
		/// <summary>
		/// When non-empty, both GetPostflopGroupsIds methods return this list as is instead of the
		/// config groups.
		/// </summary>
		[ProtoMember(2)]
		public List<int> GroupsIds = new List<int>();
		[ProtoMember(3)]
		public HandStrengthFilter HandStregth = new HandStrengthFilter();
		/// <summary>
		/// PlayersPosition is kept here as a Positions flag value cast to double and cast back
		/// wherever it is read.
		/// </summary>
		[ProtoMember(4)]
		public Dictionary<HandOptionParameters, double> @HandOptions = new Dictionary<HandOptionParameters, double>();
		/// <summary>
		/// When non-empty, GetBoardGroupIds returns this list instead of the config board groups
		/// for the last action street.
		/// </summary>
		[ProtoMember(5)]
		public List<int> BoardGroupsIds = new List<int>(); // postflop groups
		/// <summary>
		/// IsRequired makes protobuf-net write the value even when it is false, so a stored false
		/// is not replaced by the true initializer on load.
		/// </summary>
		[ProtoMember(6, IsRequired = true)]
		public bool @BuildSecondDiagram = true;
		/// <summary>
		/// Its BetSizingOptions, when non-empty, take precedence over config options in
		/// GetBetSizingOptions.
		/// </summary>
		[ProtoMember(7)]
		public ConfigBetSizing BetSizing = new ConfigBetSizing();
		[ProtoMember(10, IsRequired = true)]
		public bool IsUpdatedIn3_2_1_177 = true;

		/// <summary>
		/// Zero means not yet fetched, so a repository answer of zero is requested again on the
		/// next read.
		/// </summary>
		private ushort _shortId;
		public ushort ShortId {
			get {
				if (_shortId == 0 && _filterIdRepository != null)
				{
					_shortId = _filterIdRepository.GetShort(Id);
				}
				return _shortId;
			}
		}
		/// <summary>
		/// Resolved once per instance at construction; ShortId tolerates a null repository by
		/// returning the cached zero.
		/// </summary>
		private FilterIdRepository _filterIdRepository = Workflow.Get<FilterIdRepository>();
		
		/// <summary>
		/// True when hand strength is an Alternative, the OR flag matches, hand options hold equal
		/// items, and each street here has a same-keyed street in other that is an Alternative.
		/// Names, group ids and bet sizing are not compared. The count check plus per-street lookup
		/// means both sides hold the same set of streets.
		/// </summary>
		public bool Alternative(Filter other)
		{
			if (HandStregth.Alternative(other.HandStregth) == false) return false;
			if (IsStreetsOR != other.IsStreetsOR) return false;
			if (HandOptions.ContainsEqualItems(other.HandOptions) == false) return false;
			if (Streets.Count != other.Streets.Count) return false;
			foreach (var street in Streets)
			{
				var otherStreet = other.GetStreetOptions(street.Street);
				if (otherStreet == null) return false;
				if (otherStreet.Alternative(street) == false) return false;
			}

			return true;
		}

		public static Filter GetById(int id) => id.GetEntityOrThrow<Filter>();

		/// <summary>
		/// This filter first, then every saved filter it is an Alternative of.
		/// </summary>
		public List<Filter> SimilarFilters() =>
			new[] {this}.Concat(Workflow.GetOrThrow<EntityRepository<Filter>>().Entities.Where(f => f.Id != Id && Alternative(f))).ToList();

		/// <summary>
		/// The first action of the first row on the earliest street present, or null when no street
		/// has any action.
		/// </summary>
		public ActionInFilter FirstAction => StreetsSorted().SelectMany(s => s.ActionRows).SelectMany(r => r.Actions).FirstOrDefault();

		public List<StreetFilterOptions> StreetsSorted()
		{
			// ToList sorts a copy, so the stored order of Streets is left untouched.
			return Streets.ToList().SortBy(s => (IComparable) s.Street);
		} 

		public static StatBuilder Create(string name = null)
		{
			return new StatBuilder().Name(name);
		}

		/// <summary>
		/// Looks up the saved filter by name in the repository and starts a builder from it.
		/// </summary>
		public static StatBuilder Clone(string filterToClone)
		{
			return StatBuilder.Clone(Workflow.GetOrThrow<EntityRepository<Filter>>().GetByName(filterToClone));
		}

		/// <summary>
		/// Builds the given builder into a Filter first; a null name passes true as the third Clone
		/// argument.
		/// </summary>
		public static StatBuilder Clone(StatBuilder filter, string name = null)
		{
			return StatBuilder.Clone(filter.Build(), name, name == null);
		}

		public static StatBuilder Clone(Filter filter, string name = null)
		{
			return StatBuilder.Clone(filter, name, name == null);
		}

		#region after building filter convenience methods
		/// <summary>
		/// False when no street has actions, since GetLastActionsStreet then returns null.
		/// </summary>
		public bool IsPreflopFilter()
		{
			var lastStreet = GetLastActionsStreet();
			return lastStreet != null && lastStreet.Value == dalbeRel.Streets.Preflop;
		}
		/// <summary>
		/// Scans the actions of every street for either hero parameter key.
		/// </summary>
		public bool IsVsHeroFilter()
		{
			return GetAllActions().Any(a => a.Pars.ContainsKey(ActionParameters.IsHeroByNickname) || a.Pars.ContainsKey(ActionParameters.IsHeroLeftInHand));
		}
		/// <summary>
		/// An undetermined last action (null) counts as not a fold.
		/// </summary>
		public bool IsFoldFilter()
		{
			var isLastPlayersActionFold = IsLastPlayersActionFold();
			return isLastPlayersActionFold != null && isLastPlayersActionFold.Value;
		}
		public bool? IsLastPlayersActionRaise()
		{
			return IsLastPlayerAction(ActionTypes.Raise);
		}
		public bool? IsLastPlayersActionCall()
		{
			return IsLastPlayerAction(ActionTypes.Call);
		}
		public bool? IsLastPlayersActionFold()
		{
			return IsLastPlayerAction(ActionTypes.Fold);
		}
		/// <summary>
		/// Null when GetLastPlayersAction cannot settle on one type, e.g. rows ending in different
		/// actions.
		/// </summary>
		public bool? IsLastPlayerAction(ActionTypes action)
		{
			var lastAction = GetLastPlayersAction();
			if (lastAction != null)
			{
				return lastAction.Value == action;
			}
			return null;
		}
		/// <summary>
		/// False without a preflop street; a preflop street with no actions gives true, because All
		/// over an empty sequence is true.
		/// </summary>
		public bool ContainsOnlyPreflopCallActions()
		{
			var preflopOptions = GetStreetOptions(dalbeRel.Streets.Preflop)?.ActionRows;
			if (preflopOptions == null) return false;
			return preflopOptions.SelectMany(r => r.Actions)
								 .All(a => a.Type == ActionTypes.Call);
		}
		public StreetFilterOptions GetLastActionsStreetData()
		{
			var lastStreet = GetLastActionsStreet();
			if (lastStreet == null) return null;
			return GetStreetOptions(lastStreet.Value);
		}

		/// <summary>
		/// The guard avoids Max on an empty sequence, which would throw; the result is the highest
		/// street enum value among streets that have actions.
		/// </summary>
		public dalbeRel.Streets? GetLastActionsStreet()
		{
			if (Streets.Contains(s => s.HasAction()) == false) return null;
			return Streets.Where(s => s.HasAction()).Max(s => s.Street);
		}

		public dalbeRel.Streets? GetLastHandStrengthStreet()
		{
			return HandStregth.Card.LastStreet();
		}

		/// <summary>
		/// The later of the last action street and the last hand-strength street, with ties taken
		/// from the action side. Example: actions up to Flop and hand strength up to Turn give
		/// Turn.
		/// </summary>
		public dalbeRel.Streets? GetLastStreet()
		{
			var lastActionStreet = GetLastActionsStreet();
			var lastHandStrengthStreet = GetLastHandStrengthStreet();
			if (lastHandStrengthStreet == null && lastActionStreet == null)
			{
				return null;
			}
			if (lastHandStrengthStreet != null && lastActionStreet == null)
				return lastHandStrengthStreet.Value;
			if (lastHandStrengthStreet == null) return lastActionStreet.Value;
			return (int)lastActionStreet.Value >= (int)lastHandStrengthStreet.Value
				? lastActionStreet.Value
				: lastHandStrengthStreet.Value;
		}
		#endregion // after building filter convenience methods

		#region get data methods
		/// <summary>
		/// SingleOrDefault throws if two entries share a street, so callers rely on the
		/// one-entry-per-street rule.
		/// </summary>
		public StreetFilterOptions GetStreetOptions(dalbeRel.Streets street)
		{
			return Streets.SingleOrDefault(s => s.Street == street);
		}

		/// <summary>
		/// Matches the street whose underlying enum value is 0.
		/// </summary>
		public StreetFilterOptions GetPreflopData()
		{
			return Streets.SingleOrDefault(s => s.Street == 0);
		}

		/// <summary>
		/// A missing street is created empty and stored, so the returned object is always the one
		/// held in Streets.
		/// </summary>
		public StreetFilterOptions GetOrCreateStreetOptions(dalbeRel.Streets street)
		{
			var options = GetStreetOptions(street);
			if (options == null) 
				SetStreetOptions(options = new StreetFilterOptions(street));
			return options;
		}
		#endregion // get data methods

		#region set data methods
		/// <summary>
		/// Replaces any entry for the same street; the new entry goes to the end of the list.
		/// </summary>
		public StreetFilterOptions SetStreetOptions(StreetFilterOptions streetOptions)
		{
			Streets.Remove(s => s.Street == streetOptions.Street);
			Streets.Add(streetOptions);
			return streetOptions;
		}
		#endregion // set data methods

		#region get other data from filter
		/// <summary>
		/// Actions in street order, then row order, then order within each row.
		/// </summary>
		public IEnumerable<ActionInFilter> GetAllActions()
		{
			return StreetsSorted().Select(s => s.ActionRows).SelectMany(r => r.SelectMany(a => a.Actions));
		}

		public IEnumerable<ActionRow> GetAllActionRows => StreetsSorted().SelectMany(s => s.ActionRows);

		public IEnumerable<ActionInFilter> GetAllPlayerActions()
		{
			return GetAllActions().Where(a => a.IsPlayersAction);
		}

		public IEnumerable<ActionInFilter> GetAllActions(dalbeRel.Streets street)
		{
			return StreetsSorted().Where(s => s.Street == street).Select(s => s.ActionRows).SelectMany(r => r.SelectMany(a => a.Actions));
		}

		public IEnumerable<ActionInFilter> GetAllPlayerActions(dalbeRel.Streets street)
		{
			return GetAllActions(street).Where(a => a.IsPlayersAction);
		}

		/// <summary>
		/// Every street except the one with enum value 0, flattened in street, row, action order.
		/// </summary>
		public IEnumerable<ActionInFilter> GetAllPostflopActions()
		{
			return StreetsSorted().Where(s => s.Street != 0).Select(s => s.ActionRows)
				.SelectMany(r => r.SelectMany(a => a.Actions));
		}
		#endregion // get other data from filter

		#region copy filter
		/// <summary>
		/// Assigns references, so Streets, group id lists, hand options, hand strength and bet
		/// sizing become shared with the source and later edits show in both. IsStreetsOR,
		/// IsAutoDescriptionHidden and BuildSecondDiagram keep this filter's values.
		/// </summary>
		public void CopyFrom(Filter filter)
		{
			Streets = filter.Streets;
			GroupsIds = filter.GroupsIds;
			BoardGroupsIds = filter.BoardGroupsIds;
			HandStregth = filter.HandStregth;
			HandOptions = filter.HandOptions;
			Description = filter.Description;
			Name = filter.Name;
			BetSizing = filter.BetSizing;
		}
		#endregion // copy filter
		
		public string GetHandOptionsDescription()
		{
			return null;
		}
		
		/// <summary>
		/// Takes the last player action of every row on the last action street; all rows must end
		/// in the same type. Example: rows ending Raise and Raise give Raise, Raise and Call give
		/// null, and a row with no player action gives null. A street with no rows leaves the
		/// result null.
		/// </summary>
		public ActionTypes? GetLastPlayersAction()
		{
			ActionTypes? foundAction = null;
			var lastStreet = GetLastActionsStreet();
			if (lastStreet != null)
			{
				foreach (var actions in GetStreetOptions(lastStreet.Value).ActionRows.Select(r => r.Actions))
				{
					var lastActionFound = actions.LastOrDefault(a => a.IsPlayersAction);
					if (lastActionFound == null) return null;
					if (foundAction != null)
					{
						if (foundAction != lastActionFound.Type)
						{
							return null;
						}
					}
					foundAction = lastActionFound.Type;
				}
			}
			return foundAction;
		}

		/// <summary>
		/// Only the two hidden-right keys count as default, so a filter holding just those is
		/// treated as having no hand options.
		/// </summary>
		public bool IsHandOptionsDefault()
		{
			if (HandOptions.Count == 0) return true;

			return HandOptions.Keys.All(p => p == HandOptionParameters.BBHiddenRight || p == HandOptionParameters.BuyInHiddenRight);
		}

		/// <summary>
		/// The stored list is returned itself, so callers that modify it change the filter. Preflop
		/// or no actions gives a fresh empty list.
		/// </summary>
		public List<int> GetPostflopGroupsIdsHoldem()
		{
			if (GroupsIds?.Count > 0) return GroupsIds;
			var lastStreet = GetLastActionsStreet();
			if (lastStreet != null && lastStreet.Value != dalbeRel.Streets.Preflop)
			{
				return ConfigPostflopDiagram.Instance.GetPostflopGroupsHoldem(lastStreet.Value);
			}
			return new List<int>();
		}

		public List<int> GetPostflopGroupsIdsOmaha()
		{
			if (GroupsIds?.Count > 0) return GroupsIds;
			var lastStreet = GetLastActionsStreet();
			if (lastStreet != null && lastStreet.Value != dalbeRel.Streets.Preflop)
			{
				return ConfigPostflopDiagram.Instance.GetPostflopGroupsOmaha(lastStreet.Value);
			}
			return new List<int>();
		}

		/// <summary>
		/// handStage has a value here because a non-null action type only comes from a street found
		/// by GetLastActionsStreet.
		/// </summary>
		public List<BetSizingOption> GetBetSizingOptions()
		{
			if (BetSizing.BetSizingOptions.Count > 0) return BetSizing.BetSizingOptions;
			var actionType = GetLastPlayersAction();
			if (actionType != null)
			{
				var handStage = GetLastActionsStreet();
				return ConfigBetSizing.I.GetOptions(actionType.Value, handStage.Value.ToHandStage()).ToList();
			}
			return new List<BetSizingOption>();
		}
		
		/// <summary>
		/// Explicit board groups win; otherwise the config list for Flop, Turn or River, and an
		/// empty list for preflop or no actions.
		/// </summary>
		public List<int> GetBoardGroupIds()
		{
			if (BoardGroupsIds.Count > 0) return BoardGroupsIds;
			var lastStreet = GetLastActionsStreet();
			if (lastStreet == null || lastStreet.Value == dalbeRel.Streets.Preflop) return new List<int>();
			if (lastStreet.Value == dalbeRel.Streets.Flop) return ConfigBoardGroups.Instance.FlopGroups;
			if (lastStreet.Value == dalbeRel.Streets.Turn) return ConfigBoardGroups.Instance.TurnGroups;
			if (lastStreet.Value == dalbeRel.Streets.River) return ConfigBoardGroups.Instance.RiverGroups;
			return new List<int>();
		}

		/// <summary>
		/// Lazily yields the filter id of every non-null stat range on any action; the same id can
		/// appear more than once.
		/// </summary>
		public IEnumerable<int> GetDependancyFilterIds()
		{
			var filterIdDependancies = GetAllActions().SelectMany(a => a.StatRanges).NotNull().Select(s => s.FilterId);
			return filterIdDependancies;
		}
		#region actions
		//package building
		public Filter SetActions(List<ActionInFilter> actions, dalbeRel.Streets street)
		{
			// The given actions form the only row of the street, replacing any existing options
			// for it.
			var actionRows = new List<List<ActionInFilter>>();
			actionRows.Add(actions);
			SetStreetOptions(new StreetFilterOptions(street, actionRows.ToArray()));
			return this;
		}
		/// <summary>
		/// Each params list becomes one action row; existing options for the street are replaced.
		/// </summary>
		public Filter SetActions(dalbeRel.Streets street, params List<ActionInFilter>[] actionRows)
		{
			SetStreetOptions(new StreetFilterOptions(street, actionRows));
			return this;
		}
		
		// samples
		public Filter SetActions(dalbeRel.Streets street, params ActionInFilter[] pars)
		{
			return SetActions(pars.ToList(), street);
		}
		#endregion // actions

		
		/// <summary>
		/// Builds the name line, with the pack name in brackets when locked, then the body only
		/// when unlocked, or when a pack id exists and auto description is not hidden. The body
		/// lists non-default streets in order, then hand strength and hand options when they differ
		/// from default.
		/// </summary>
		public System.Windows.Controls.StackPanel GetDescriptionView(bool isExpanded)
		{
			var view = ConfigFilterDescription.I;
			var panel = new StackPanel {Background = "#353535".ToBrush()};

			panel.AddTextBlock(Name + (IsLocked == false ? null : " [" + PackName + "]")).WithFontOptions(view.FilterNameFont).WithMargin(bottom: 10);
			if (IsLocked == false || (PackId.IsNotEmpty() && IsAutoDescriptionHidden == false))
			{
				// streets
				var orderedStreets = Streets.Where(s => s.IsDefault() == false).ToList().SortBy(s => (IComparable)s.Street);
				foreach (var streetOptions in orderedStreets)
				{
					// Street name
					panel.AddTextBlock((streetOptions.Street != dalbeRel.Streets.Preflop && IsStreetsOR ? Properties.Common.OrCaps + " " : null) + streetOptions.Street)
						.WithFontOptions(view.StreetFont);
					//street details
					if (streetOptions.StreetDetails != null && streetOptions.StreetDetails.IsDefault() == false)
					{
						// Prefixing every embedded newline keeps multi-line street details aligned
						// under the indent.
						panel.AddTextBlock(view.Indent + streetOptions.StreetDetails.GetDescription().Replace("\n", "\n" + view.Indent))
							.WithFontOptions(view.DetailsFont).WithMargin(top: view.LineGap); ;
					}
					//actions
					var actionInStack = panel.AddHorizontalStackPanel();
					// Default rows are dropped, so the index below counts only rows that are
					// shown.
					var actionRows = streetOptions.ActionRows.Where(r => r.IsDefault() == false).ToList();
					for (int i = 0; i < actionRows.Count; i++)
					{
						var actionRow = actionRows[i];
						// One TextBlock per row; each inline gets its own line break, so every
						// inline of every action sits on a separate line.
						var actionsInRow = new TextBlock { LineHeight = view.LineHeight, LineStackingStrategy = LineStackingStrategy.BlockLineHeight };
						foreach (var action in actionRow.Actions)
						{
							foreach (var inline in action.GetDescriptionInlines())
							{
								actionsInRow.Inlines.Add(inline);
								actionsInRow.Inlines.Add(new LineBreak());
							}
						}
						// The first row sits directly in the street's horizontal stack; each later
						// row goes into a new stack inside the previous one, wrapped in the OR
						// container and shifted 20 to the right.
						if (i == 0)
						{
							actionInStack.AddChild(actionsInRow);
						}
						else
						{
							var actionStack = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal }.WithChildren(actionsInRow);
							actionInStack.AddChild(actionStack
								.PackIntoAutoDescriptionORContainer(isExpanded)
								.WithMargin(left: 20));
							// The next row nests inside this one, so rows chain rightwards instead
							// of all sitting side by side.
							actionInStack = actionStack;
						}
					}
				}

				// hand strength
				if (HandStregth.IsDefault() == false)
				{
					panel.AddTextBlock(Properties.Common.HandStrength.ToUpper()).WithMargin(top: 2 * view.LineGap)
					     .WithFontOptions(view.TitleFont);
					panel.AddChild(HandStregth.GetDescriptionView()).WithMargin(top: view.LineGap, bottom: 8);
				}

				// hand options 
				if (IsHandOptionsDefault() == false)
				{
					panel.AddTextBlock(Properties.FilterEditor.HandDetails.ToUpper()).WithMargin(top:2 * view.LineGap)
						 .WithFontOptions(view.TitleFont);;

					// details (or external)
					var details = panel.AddTextBlock((string)null).WithMargin();
					details.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
					details.LineHeight = view.LineHeight;
					// The position flag is read back from its double value and shown on its own
					// line; None means no position line.
					var playerPositions = (Positions)HandOptions.GetValue(HandOptionParameters.PlayersPosition);
					if (playerPositions != Positions.None)
					{
						details.Inlines.Add(new Run(Properties.FilterEditor.PlayersPosition + ": " + playerPositions.ToStringRepresentation()).WithFontOptions(view.DetailsFont));
						details.Inlines.Add(new LineBreak());
					}
					// Position is already shown and the two hidden keys are left out of the
					// description.
					var parameters = HandOptions.Where(p => p.Key != HandOptionParameters.PlayersPosition &&
					                                        p.Key != HandOptionParameters.BBHiddenRight &&
					                                        p.Key != HandOptionParameters.BuyInHiddenRight).ToDictionary(p => p.Key, v => v.Value);
					foreach (var inline in AutoDescriptionHelper.GetDescription(parameters, p => AutoDescriptionHelper.GetDescription(p)))
					{
						details.Inlines.Add(inline);
						details.Inlines.Add(new LineBreak());
					}
				}
			}

			return panel;
		}

		#region import filters
		/// <summary>
		/// Yields only this filter's id; the passed set is not consulted.
		/// </summary>
		public IEnumerable<int> GetFiltersToImport(HashSet<int> importedItemdsIds)
		{
			yield return Id;
		}

		/// <summary>
		/// A null HandStregth means no board dependency.
		/// </summary>
		public bool DependsOnBoard()
		{
			return HandStregth != null && HandStregth.DependsOnBoard();
		}

		public bool DependsOnHoleCardsPs()
		{
			return HandStregth != null && HandStregth.DependsOnHoleCardsPS();
		}
		#endregion // import filters



		#region subfiltering
		public IEnumerable<ActionInFilter> GetFirstPlayerPreflopActions()
		{
			return GetFirstPlayerActionsOnStreet(dalbeRel.Streets.Preflop);
		}

		public IEnumerable<ActionInFilter> GetFirstPlayerActionsOnStreet(dalbeRel.Streets street)
		{
			// Per row, the first player action; rows without one are skipped, and a missing street
			// gives an empty sequence.
			return GetStreetOptions(street)?.ActionRows.Select(r => r.Actions.FirstOrDefault(a => a.IsPlayersAction)).NotNull() ?? Enumerable.Empty<ActionInFilter>();
		}

		public IEnumerable<ActionInFilter> GetFirstVillainPreflopActions()
		{
			return GetFirstVillainActionsOnStreet(dalbeRel.Streets.Preflop);
		}

		public IEnumerable<ActionInFilter> GetFirstVillainActionsOnStreet(dalbeRel.Streets street)
		{
			return GetStreetOptions(street)?.ActionRows.Select(r => r.Actions.FirstOrDefault(a => a.IsVillainsAction)).NotNull() ?? Enumerable.Empty<ActionInFilter>();
		}

		public IEnumerable<ActionInFilter> GetFirstPreflopActions(Func<ActionInFilter, bool> filterFunc)
		{
			return GetFirstActions(filterFunc, dalbeRel.Streets.Preflop);
		}

		/// <summary>
		/// An iterator, so the street lookup runs only when enumeration starts; a missing street
		/// yields nothing.
		/// </summary>
		public IEnumerable<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> filterFunc, dalbeRel.Streets street)
		{
			var options = GetStreetOptions(street);
			if (options == null) yield break;
			foreach (var action in options.ActionRows.Select(r => r.Actions.FirstOrDefault(filterFunc)).NotNull())
			{
				yield return action;
			}
		}

		/// <summary>
		/// Walks Streets in stored order, not sorted, yielding matching actions that IsFirstAction
		/// accepts for their street.
		/// </summary>
		public IEnumerable<ActionInFilter> GetFirstActions(Func<ActionInFilter, bool> filterFunc)
		{
			foreach (var street in Streets)
			{
				foreach (var action in street.ActionRows.SelectMany(r => r.Actions)
					.Where(a => filterFunc(a) && IsFirstAction(a, street.Street, filterFunc)))
				{
					yield return action;
				}
			}
		}

		public ActionInFilter GetFirstAction(Func<ActionInFilter, bool> predicate)
		{
			return GetFirstActions(predicate).FirstOrDefault();
		}

		public IEnumerable<ActionInFilter> GetLastPreflopActions()
		{
			return GetLastActions(dalbeRel.Streets.Preflop);
		}

		public IEnumerable<ActionInFilter> GetLastActions(dalbeRel.Streets street)
		{
			// One last action per row of the street.
			return GetStreetOptions(street).ActionRows.Select(r => r.Actions.Last());
		}

		public IEnumerable<ActionInFilter> GetLastVillainsActions(dalbeRel.Streets street)
		{
			return GetStreetOptions(street).ActionRows.Select(r => r.Actions.LastOrDefault(a => a.IsVillainsAction));
		}

		/// <summary>
		/// The action must be first among matches within its street, and no earlier street may have
		/// a match in every row. Example: if preflop has two rows and only one contains a raise, a
		/// flop raise can still count as first.
		/// </summary>
		public bool IsFirstAction(ActionInFilter action, dalbeRel.Streets street, Func<ActionInFilter, bool> filterFunc)
		{
			var streetOptions = GetStreetOptions(street);
			if (streetOptions.IsFirstAction(action, filterFunc) == false) return false;
			var prevStreets = GetPreviousStreetDatas(street);
			return prevStreets.Any(s => s.ActionRows.All(r => r.Actions.Any(a => filterFunc(a)))) == false;
		}
		/// <summary>
		/// Streets with a lower enum value in ascending order; preflop has none.
		/// </summary>
		public IEnumerable<StreetFilterOptions> GetPreviousStreetDatas(dalbeRel.Streets street)
		{
			if (street == dalbeRel.Streets.Preflop) yield break;
			foreach (var options in StreetsSorted().Where(s => s.Street < street))
			{ 
				yield return options;
			}
		}

		public bool HasMultiplePreflopActionRows()
		{
			// With no preflop street the lifted comparison on null gives false.
			return GetStreetOptions(dalbeRel.Streets.Preflop)?.ActionRows.Count > 1;
		}

		public Filter AddPreflopActionsRow(params ActionInFilter[] actions)
		{
			return AddActionsRow(dalbeRel.Streets.Preflop, actions);
		}

		public Filter AddActionsRow(dalbeRel.Streets street, params ActionInFilter[] actions)
		{
			GetOrCreateStreetOptions(street).AddActionRow(actions);
			return this;
		}

		/// <summary>
		/// Intersects the hand-option position with the first remaining preflop player position
		/// after the NotEqual step against the full set; zero on either side widens to all
		/// positions. Example: hand option BTN|CO and an action at BTN give BTN; with neither set
		/// the result is every position.
		/// </summary>
		public Positions PlayersPositions()
		{
			int handParameters = (int)HandOptions.GetValue(HandOptionParameters.PlayersPosition);
			var playerActions = GetAllPlayerActions(0);
			int foundParameters = (int)playerActions.Select(a => a.Positions).Where(p => p != 0).NotEqual((Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB)).FirstOrDefault();
			if (handParameters == (int)Positions.None)
			{
				handParameters = (int)(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
			}
			if (foundParameters == (int)Positions.None)
			{
				foundParameters = (int)(Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB);
			}
			return (Positions) ((int) foundParameters & (int) handParameters);
		}

		/// <summary>
		/// Union of villain positions across street-0 actions; with none set, every position is
		/// returned.
		/// </summary>
		public Positions VillainsPositions()
		{
			var villainsPositions = Positions.None;
			GetAllActions(0).Where(a => a.IsVillainsAction).ForEach(a =>
			{
				villainsPositions |= a.Positions;
			});
			if ((int)villainsPositions == 0) return Positions.Straddle | Positions.UTG | Positions.UTG1 | Positions.UTG2 | Positions.MP | Positions.MP1 | Positions.MP2 | Positions.CO | Positions.BTN | Positions.SB | Positions.BB;
			return villainsPositions;
		}


		/// <summary>
		/// Both fields are filled by PrepareToSubfilterChecking and read on both sides by
		/// IsSubfilter and IsHandOptionsOverlap.
		/// </summary>
		private bool _isHandStregthDefault;
		private HandOptionsParametersOverlayHelper _handOptionsHelper;
		/// <summary>
		/// Mutates the filter: default streets are removed from Streets for good, and every action
		/// is prepared for overlap checks. Call on both filters before IsSubfilter.
		/// </summary>
		public Filter PrepareToSubfilterChecking()
		{
			_isHandStregthDefault = HandStregth.IsDefault();
			Streets.RemoveAll(s => s.IsDefault());
			_handOptionsHelper = new HandOptionsParametersOverlayHelper(HandOptions).Build();
			foreach (var action in GetAllActions())
			{
				action.PrepareToOverlapCheking();
			}

			return this;
		}

		// the question is not about whether filters overlaps, but if the dataset from one filter would fit in other filter without
		// any hitcase check
		public bool IsSubfilter(Filter other, out bool requiresHitCase)
		{
			requiresHitCase = false;
			// The containing filter must place no hand-strength condition at all.
			if (other._isHandStregthDefault == false) return false;

			// Called on other, so inside IsHandOptionsOverlap the broader filter is this and its
			// set options must cover ours.
			if (other.IsHandOptionsOverlap(this) == false) return false;
			
			// Each constrained street here must be overlapped by other's same street; if other
			// leaves it open while constraining a later street, it is not a subfilter. An open
			// street in other only flags a hit case.
			foreach (var streetOptions in StreetsSorted().Where(s => s.IsDefault() == false))
			{
				var otherStreet = other.GetStreetOptions(streetOptions.Street);
				if (otherStreet != null && otherStreet.IsDefault()) otherStreet = null;
				if (otherStreet == null && other.Streets.Any(s => s.Street > streetOptions.Street && s.IsDefault() == false)) return false;
				bool streetRequiresHitCase = false;
				if(otherStreet != null && otherStreet.Overlaps(streetOptions, out streetRequiresHitCase) == false) return false;
				if (streetRequiresHitCase) requiresHitCase = true;
				if (otherStreet == null)
				{
					requiresHitCase = true;
				}
			}
			
			// Any street other constrains that this leaves open or lacks makes other narrower, so
			// it fails.
			foreach (var otherStreet in other.Streets.Where(s => GetStreetOptions(s.Street)?.IsDefault() ?? true))
			{
				if (otherStreet.IsDefault() == false) return false;
			}

			// Our own hand-strength conditions still need a hit-case check even when everything
			// else fits.
			if (_isHandStregthDefault == false && HandStregth.ContainsHandStrengthConditions) requiresHitCase = true;

			return true;
		}

		/// <summary>
		/// No options here versus some on other gives true; the reverse gives false. Otherwise each
		/// range set here must be set on other and overlap within 0.00001, and each flag set here
		/// must equal other's. Example: a big blind range here with none on other returns false.
		/// </summary>
		public bool IsHandOptionsOverlap(Filter other)
		{
			if (HandOptions.Count == 0 && other.HandOptions.Count != 0) return true;
			if (other.HandOptions.Count == 0 && HandOptions.Count != 0) return false;

			if (_handOptionsHelper.PlayersPosition == null || (other._handOptionsHelper.PlayersPosition != null && PositionExtensions.Overlaps(_handOptionsHelper.PlayersPosition.Value, other._handOptionsHelper.PlayersPosition.Value)))
			{
				if (_handOptionsHelper.BigBlindRange == null || (other._handOptionsHelper.BigBlindRange != null && _handOptionsHelper.BigBlindRange.Overlaps(other._handOptionsHelper.BigBlindRange, 0.00001)))
				{
					if (_handOptionsHelper.ChipsumRange == null || (other._handOptionsHelper.ChipsumRange != null && _handOptionsHelper.ChipsumRange.Overlaps(other._handOptionsHelper.ChipsumRange, 0.00001)))
					{
						if (_handOptionsHelper.PlayersInHandRange == null || (other._handOptionsHelper.PlayersInHandRange != null && _handOptionsHelper.PlayersInHandRange.Overlaps(other._handOptionsHelper.PlayersInHandRange, 0.00001)))
						{
							if (_handOptionsHelper.AnteRange == null || (other._handOptionsHelper.AnteRange != null && _handOptionsHelper.AnteRange.Overlaps(other._handOptionsHelper.AnteRange, 0.00001)))
							{
								if (_handOptionsHelper.BBHiddenRange == null || (other._handOptionsHelper.BBHiddenRange != null && _handOptionsHelper.BBHiddenRange.Overlaps(other._handOptionsHelper.BBHiddenRange, 0.00001)))
								{
									if (_handOptionsHelper.BuyInHiddenRange == null || (other._handOptionsHelper.BuyInHiddenRange != null && _handOptionsHelper.BuyInHiddenRange.Overlaps(other._handOptionsHelper.BuyInHiddenRange, 0.00001)))
									{
										if (_handOptionsHelper.HasStraddle == null || _handOptionsHelper.HasStraddle == other._handOptionsHelper.HasStraddle)
										{
											if (_handOptionsHelper.HasNoStraddle == null || _handOptionsHelper.HasNoStraddle == other._handOptionsHelper.HasNoStraddle)
											{
												if (_handOptionsHelper.IsFishOnStraddle == null || _handOptionsHelper.IsFishOnStraddle == other._handOptionsHelper.IsFishOnStraddle)
												{
													if (_handOptionsHelper.IsRegOnStraddle == null || _handOptionsHelper.IsRegOnStraddle == other._handOptionsHelper.IsRegOnStraddle)
													{
														if (_handOptionsHelper.IsHeroOnStraddle == null || _handOptionsHelper.IsHeroOnStraddle == other._handOptionsHelper.IsHeroOnStraddle)
														{
															if (_handOptionsHelper.HeroOnBB == null || _handOptionsHelper.HeroOnBB == other._handOptionsHelper.HeroOnBB)
															{
																if (_handOptionsHelper.HeroOnSB == null || _handOptionsHelper.HeroOnSB == other._handOptionsHelper.HeroOnSB)
																{
																	if (_handOptionsHelper.HeroOnSbOrBB == null || _handOptionsHelper.HeroOnSbOrBB == other._handOptionsHelper.HeroOnSbOrBB)
																	{
																		if (_handOptionsHelper.IsZoom == null || _handOptionsHelper.IsZoom == other._handOptionsHelper.IsZoom)
																		{
																			if (_handOptionsHelper.IsFishOnBB == null || _handOptionsHelper.IsFishOnBB == other._handOptionsHelper.IsFishOnBB)
																			{
																				if (_handOptionsHelper.IsFishOnSB == null || _handOptionsHelper.IsFishOnSB == other._handOptionsHelper.IsFishOnSB)
																				{
																					if (_handOptionsHelper.IsFishOnSBorBB == null || _handOptionsHelper.IsFishOnSBorBB == other._handOptionsHelper.IsFishOnSBorBB)
																					{
																						if (_handOptionsHelper.IsRegsOnBlinds == null || _handOptionsHelper.IsRegsOnBlinds == other._handOptionsHelper.IsRegsOnBlinds)
																						{
																							if (_handOptionsHelper.IsOmaha == null || _handOptionsHelper.IsOmaha == other._handOptionsHelper.IsOmaha)
																							{
																								if (_handOptionsHelper.IsOmahaFive == null || _handOptionsHelper.IsOmahaFive == other._handOptionsHelper.IsOmahaFive)
																								{
																									if (_handOptionsHelper.IsShortDeck == null || _handOptionsHelper.IsShortDeck == other._handOptionsHelper.IsShortDeck)
																									{
																										if (_handOptionsHelper.IsTexasHoldem == null || _handOptionsHelper.IsTexasHoldem == other._handOptionsHelper.IsTexasHoldem)
																										{
																											if (_handOptionsHelper.IsSomebodyPostedBlindsOutOfQueue == null || _handOptionsHelper.IsSomebodyPostedBlindsOutOfQueue == other._handOptionsHelper.IsSomebodyPostedBlindsOutOfQueue)
																											{
																												return true;
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}
		#endregion //subfiltering
	}
}
