/*
 * Protobuf-serializable hand record holding a header, players, actions, table name and currency.
 * The ProtoMember attributes fix these as fields 1 to 5.
 */
using ProtoBuf;

namespace App.Choices;

[ProtoContract]
public class HandRecord
{
        #region Serialization

        z _header;
        CardRef _players;
        P _actions;
        string _tableName;
        string _currency;

        #endregion

        #region ---------------- PROPERTIES ------------

        /// <summary>
        /// Protobuf identifies members by these numbers, so renumbering or reusing one stops
        /// earlier serialized data from reading back correctly.
        /// </summary>
        [ProtoMember(1)]
        public z Header
        {
            get => _header;

            set => _header = value;
        }

        [ProtoMember(2)]
        public CardRef Players
        {
            get => _players;

            set => _players = value;
        }

        [ProtoMember(3)]
        public P Actions
        {
            get => _actions;

            set => _actions = value;
        }

        [ProtoMember(4)]
        public string TableName
        {
            get => _tableName;

            set => _tableName = value;
        }

        [ProtoMember(5)]
        public string Currency
        {
            get => _currency;

            set => _currency = value;
        }

        #endregion
}
