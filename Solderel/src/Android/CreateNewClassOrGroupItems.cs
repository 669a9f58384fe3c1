/*
 * Pairs a heading string with a CreatableGroup value through two settable properties.
 */
using System;
using Solderel.Core;

namespace Solderel.Android
{
    public class CreateNewClassOrGroupItems
    {
        public CreateNewClassOrGroupItems()
        {
        }

        public String Heading { get; set; }
        public CreatableGroup creatableGroup { get; set; } 
    }
}
