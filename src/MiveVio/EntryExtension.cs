/*
 * Extension methods for Xamarin.Forms Entry: a length cap enforced from TextChanged, plus a blank
 * check and a trimmed-value helper, both of which treat null text as empty.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MiveVio
{
    public static class EntryExtension
    {
        public static void MaxLength(this Entry txt, int maxlength)
        {
            txt.TextChanged += (sender, e) =>
            {
                var entry = sender as Entry;
                var val = entry.Text ?? "";
                if (val.Length > maxlength)
                {
                    // Only the last character is dropped; assigning Text raises TextChanged again,
                    // so longer input is trimmed one character per pass until it fits.
                    val = val.Remove(val.Length - 1);
                    entry.Text = val;
                }
            };
        }

        public static bool Vazio(this Entry txt)
        {
            return string.IsNullOrEmpty((txt.Text ?? "").Trim());
        }


        public static string Valor(this Entry txt)
        {
            return (txt.Text ?? "").Trim();
        }
    }
}
