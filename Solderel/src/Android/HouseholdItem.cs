/*
 * Plain data holder pairing a name and houseid with a selection flag.
 */
using System;

namespace Solderel.Android
{
    public class HouseholdItem
    {
        public String Name { get; set; }
        public String houseid { get; set; }
        public Boolean IsSelected { get; set; }
    } 
}
