/*
 * Marker attribute for properties only; it carries no data and has no behaviour.
 */
using System;

namespace MiveVio.Core.Entities
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttributeLorneren : Attribute
    {
        public IgnoreAttributeLorneren()
        {
            // Does nothing
        }
    }
}
