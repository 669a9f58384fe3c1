/*
 * Pairs one Posts item with its position in the list.
 */
using System;
using Solderel.Core;

namespace Solderel.Android
{
    public class PostHolder : Java.Lang.Object
    {
        public Posts Item { get; set; }
        public int Position { get; set; }
    }
}
