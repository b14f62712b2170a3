/*
 * Serializable records for a user note, written both by the binary serializer and by protobuf. A
 * Note holds its group, a filter id and a NoteBoxData, which carries the document XAML, hands
 * pasted at text offsets and a flow document dump.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.DataView;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.DataModel {
    [Serializable, ProtoContract]
    public class Note {
        public Note()
        {
        }

        /// <summary>
        /// Each new instance gets a fresh Guid here and, in DateWritten, the local time at which it
        /// was constructed.
        /// </summary>
        [ProtoMember(1)]
        public Guid Id = Guid.NewGuid();

        [ProtoMember(2)]
        public Guid NoteGroupId;

        [ProtoMember(3)]
        public string NoteGroupName;

        [ProtoMember(4)]
        public NoteBoxData NoteBoxData;

        [ProtoMember(5)]
        public DateTime DateWritten = DateTime.Now;

        [ProtoMember(6)]
        public int FilterId;
    }

    [Serializable, ProtoContract]
    public class NoteBoxData {
        [ProtoMember(1)]
        public string DocumentsXaml;

        [ProtoMember(2)]
        public List<NotedHand> NotedHands = new List<NotedHand>();

        /// <summary>
        /// NonSerialized excludes this field from binary serialization, but protobuf still writes
        /// it through its ProtoMember.
        /// </summary>
        [NonSerialized,ProtoMember(3)]
        public FlowDocumentDump FlowDocumentDump;


        /// <summary>
        /// A null dump counts as empty, so a box with only whitespace text and no hands is empty.
        /// </summary>
        public bool IsEmpty() {
            return string.IsNullOrWhiteSpace(DocumentsXaml) && NotedHands.Count == 0 && (FlowDocumentDump == null || FlowDocumentDump.IsEmpty);
        }

        public override string ToString() => "NoteBoxData. \nDocumentsXaml == " + DocumentsXaml + "\nNotedHands = \n" + NotedHands.AggregateToStr(h=>h.ToString(), "\n");
    }

    [Serializable, ProtoContract]
    public class NotedHand {
        [ProtoMember(1)]
        public string HandText;

        [ProtoMember(2)]
        public int OffsetIndex;

        public override string ToString() => $"NotedHand. {nameof(OffsetIndex)} = {OffsetIndex}, Hh = {HandText.Split('\n')[0]}...";
    }
}
