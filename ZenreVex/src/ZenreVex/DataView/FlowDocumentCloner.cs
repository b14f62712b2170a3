using dalbeRel;
using ProtoBuf;
using Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xaml;
using System.Windows.Documents;
using ZenreVex.Common;
using ZenreVex.Poker;
using ZenreVex.Model;
using HandModels;

namespace ZenreVex.DataView
{
	[ProtoContract]
	public class FlowDocumentDump
	{
		/// <summary>
		/// A dump with no blocks counts as empty, because All is true on an empty list.
		/// </summary>
		public bool IsEmpty => Blocks.All(_ => _.IsEmpty);

		[ProtoMember(1)]
		public List<IFlowDocumentBlockDump> Blocks = new List<IFlowDocumentBlockDump>();

		public static FlowDocumentDump FromDocument(FlowDocument doc)
		{
			var dump = new FlowDocumentDump();
			foreach (var block in doc.Blocks.OfType<Paragraph>())
			{
				dump.Blocks.Add(FlowDocumentParagraphDump.FromBlock(block));
			}

			return dump;
		}

		public FlowDocument ToDocument()
		{
			var doc = new FlowDocument();
			doc.Blocks.AddRange(Blocks.Select(_ => _.ToBlock()));
			return doc;
		}
	}

	[ProtoContract]
	public class FlowDocumentParagraphDump : IFlowDocumentBlockDump
	{
		/// <summary>
		/// A paragraph holding only line breaks, or nothing at all, counts as empty.
		/// </summary>
		public bool IsEmpty => Inlines.All(_ => _ is FlowDocumentLineBreakDump);

		[ProtoMember(1)]
		public List<IFlowDocumentInlineDump> Inlines = new List<IFlowDocumentInlineDump>();

		public Block ToBlock()
		{
			var par = new Paragraph();
			// NotNull drops inlines whose ToInline returned null, such as hand dumps whose history
			// no longer parses.
			par.Inlines.AddRange(Inlines.Select(_ => _.ToInline()).NotNull());
			return par;
		}

		public static FlowDocumentParagraphDump FromBlock(Paragraph par)
		{
			var dump = new FlowDocumentParagraphDump();
			foreach (var inline in par.Inlines)
			{
				if (inline is Run run)
				{
					// FromInline returns null for runs without text, and AddIfNotNull keeps those
					// out of the list.
					dump.Inlines.AddIfNotNull(FlowDocumentRunDump.FromInline(run));
				}
				else if (inline is HandViewInlineUIContainer handViewContainer)
				{
					dump.Inlines.Add(FlowDocumentHandDump.FromHandView(handViewContainer.HandView));
				}
				else if (inline is LineBreak)
				{
					dump.Inlines.Add(new FlowDocumentLineBreakDump());
				}
			}

			return dump;
		}
	}

	[ProtoContract]
	public class FlowDocumentRunDump : IFlowDocumentInlineDump
	{
		[ProtoMember(1)]
		public string Xaml;

		public static FlowDocumentRunDump FromInline(Run run)
		{
			// Text-less runs are not kept, so a paragraph of empty runs and line breaks reads back
			// as IsEmpty.
			if (string.IsNullOrEmpty(run.Text))
			{
				return null;
			}

			return new FlowDocumentRunDump() { Xaml = System.Windows.Markup.XamlWriter.Save(run) };
		}

		public Inline ToInline()
		{
			return ToRun();
		}

		public Run ToRun()
		{
			// The markup is scanned before parsing, so XamlReader only runs once every object type
			// has passed IsDocumentContentType; otherwise a XamlParseException is thrown.
			EnsureDocumentContentOnly(Xaml);
			return (Run)System.Windows.Markup.XamlReader.Parse(Xaml);
		}

		private static void EnsureDocumentContentOnly(string xaml)
		{
			using (var reader = new XamlXmlReader(new StringReader(xaml), System.Windows.Markup.XamlReader.GetWpfSchemaContext()))
			{
				while (reader.Read())
				{
					// Every object start is checked, including nested property values, not just
					// the root Run.
					if (reader.NodeType == XamlNodeType.StartObject && !IsDocumentContentType(reader.Type))
					{
						throw new System.Windows.Markup.XamlParseException("Unexpected element type in run markup: " + reader.Type);
					}
				}
			}
		}

		private static bool IsDocumentContentType(XamlType xamlType)
		{
			Type type = xamlType?.UnderlyingType;
			if (type == null)
			{
				return false;
			}

			if (type == typeof(System.Windows.Markup.NullExtension))
			{
				return true;
			}

			// The namespace must match System.Windows.Documents or System.Windows.Media exactly,
			// or start with the Media prefix: System.Windows.Media.Animation passes,
			// System.Windows.Controls does not.
			string ns = type.Namespace ?? string.Empty;
			return ns == "System.Windows.Documents" || ns == "System.Windows.Media" || ns.StartsWith("System.Windows.Media.", StringComparison.Ordinal);
		}
	}

	[ProtoContract]
	public class FlowDocumentHandDump : IFlowDocumentInlineDump
	{
		[ProtoMember(1)]
		public string HandHistory;

		[ProtoMember(2)]
		public string PlayerInFocus;

		[ProtoMember(3)]
		public FilterGroup FilterGroup;

		public Inline ToInline()
		{
			return ToInlineUiContainer();
		}

		public InlineUIContainer ToInlineUiContainer()
		{
			// A history that fails to parse yields null here, and the paragraph rebuild then drops
			// the inline.
			var hand = HandRecord.Parse(HandHistory, null, null, null, false);
			if (hand == null)
				return null;

			// The live entity is looked up by the stored Id; the deserialized copy is used when
			// the lookup returns null.
			var filterGroup = (FilterGroup == null ? null : MultyEntityExtensions.FindEntity<FilterGroup>(FilterGroup.Id)) ?? FilterGroup;
			return new ZenreVex.DataView.HandViewInlineUIContainer(new HandView(hand, PlayerInFocus, filterGroup));
		}

		public static FlowDocumentHandDump FromHandView(HandView handView)
		{
			return new FlowDocumentHandDump()
			{
				HandHistory = handView.Hand._handHistory,
				PlayerInFocus = handView.PlayerInFocus,
				FilterGroup = handView.Props?.Group
			};
		}
	}

	[ProtoContract]
	public class FlowDocumentLineBreakDump : IFlowDocumentInlineDump
	{
		public Inline ToInline()
		{
			return new LineBreak();
		}
	}
}
