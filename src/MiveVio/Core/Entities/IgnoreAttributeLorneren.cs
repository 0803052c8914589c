using System;

namespace MiveVio.Core.Entities
{
    [AttributeUsageAttribute(AttributeTargets.Property)]
    public class IgnoreAttributeLorneren : Attribute
    {
        public IgnoreAttributeLorneren()
        {
            // Does nothing
        }
    }
}
