/*
 * An attribute that holds the SideSoftware values passed to its constructor. It has no
 * AttributeUsage, so it may be placed on any target.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Hud;

namespace ZenreVex.Common {
    public class SideSoftwareAttribute : Attribute {
        public readonly List<SideSoftware> SideSoftwares;

        public SideSoftwareAttribute(params SideSoftware[] sideSoftwares) {
            // The params array is copied into a new list, which is empty when no values are
            // passed.
            SideSoftwares = new List<SideSoftware>(sideSoftwares);
        }
    }
}
