using System;
using System.Collections.Generic;
using System.Linq;
using dralaNo.Common;

namespace App.Choices
{
    /// <summary>
    /// A licence as it stands at the moment it is created: which of the asked products are still
    /// valid, and which purchased packs are. Empty data give the free version.
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Each asked product the data hold, also when it has run out, so that the views can tell
        /// "expired" from "never had".
        /// </summary>
        public readonly Dictionary<string, LicensedItem> Items = new Dictionary<string, LicensedItem>();

        public readonly HashSet<string> ValidProducts = new HashSet<string>();

        /// <summary>
        /// Purchased packs still valid (C) and those whose time has run out (c).
        /// </summary>
        public readonly List<LicensedItem> C = new List<LicensedItem>();
        public readonly List<LicensedItem> c = new List<LicensedItem>();

        public DateTime CreatedAt { get; private set; }

        /// <summary>
        /// End dates are UTC. A product outside <paramref name="products"/> is ignored.
        /// </summary>
        public static LicenseInfo Create(LoginAnswer data, IEnumerable<string> products)
        {
            var license = new LicenseInfo { CreatedAt = DateTime.UtcNow };
            foreach (var item in data.Products.Where(p => products.Contains(p.Name)))
            {
                license.Items[item.Name] = item;
                if (item.ValidUntil > license.CreatedAt)
                    license.ValidProducts.Add(item.Name);
            }

            foreach (var pack in data.Packs)
                (pack.ValidUntil > license.CreatedAt ? license.C : license.c).Add(pack);
            return license;
        }

        public bool Has(string product) => ValidProducts.Contains(product);

        /// <summary>
        /// Any valid product, the subscription or an upgrade of it, paid or on trial.
        /// </summary>
        public bool HasProductOrUpgrade() => ValidProducts.Count > 0;

        public LicensedItem GetItem(string product) => Items.TryGetValue(product, out var item) ? item : null;

        public bool HasPack(string packId) => C.Any(p => p.Name == packId);

        /// <summary>
        /// The earliest end among what is still valid; null when nothing is.
        /// </summary>
        public DateTime? NextExpiry => Items.Values.Where(i => ValidProducts.Contains(i.Name)).Concat(C)
            .Select(i => (DateTime?)i.ValidUntil).Min();
    }
}
