using System;
using System.Text.RegularExpressions;
using AlvaVel.Common;

namespace AlvaVel.Helpers
{
    /// <summary>
    /// Removes CMS placeholder tags from article text before display or speech.
    /// </summary>
    public class Joomla
    {
        public string RemoveJoomlaExtensions(string JoomlaString)
        {
            Joomla jo = new Joomla();

            JoomlaString = jo.JoomlaRemoveDefault(JoomlaString);

            return JoomlaString;
        }

        public string RemoveJoomlaExtensionsVoice(string JoomlaStringVoice)
        {
            // The lazy "<.*?>" removes each HTML tag separately and keeps the text between tags.
            // It runs before the placeholders are cleared.
            JoomlaStringVoice = Regex.Replace(JoomlaStringVoice, "<.*?>", string.Empty);

            Joomla jo = new Joomla();
            JoomlaStringVoice = jo.JoomlaRemoveDefault(JoomlaStringVoice);

            return JoomlaStringVoice;
        }

        /// <summary>
        /// The patterns are regex. Braces are literal because no quantifier follows them, and "."
        /// matches any character except newline. ".*?" is lazy, so "{loadmoduleid .*?}" removes
        /// only up to the next "}" on that line.
        /// </summary>
        private string JoomlaRemoveDefault(string JoomlaRemDef) 
        {
           JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{ampz:Artikel-Likebutton}",string.Empty);
           JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{googleads center}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{googleads left}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{googleads right}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{Play}", string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{KomentoLock}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{KomentoDisable}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "smartslider3.*?]",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{loadmoduleid .*?}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{loadformmaker .*?}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{mprestriction .*?}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{/mprestriction}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{membershipplans .*?}",string.Empty);
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "Artikel weiterlesen ... nur für Abonnementen ...", string.Empty);
            // Poll placeholders become a link to VariablenPublic.ArtLink, so it must be set for
            // the current article first.
            JoomlaRemDef = Regex.Replace(JoomlaRemDef, "{advpoll id=.*?}",
    "<b><a href='" + VariablenPublic.ArtLink +
    "' rel='nofollow'><span style='font - size: x - small; '>Dieser Artikel beinhaltet eine Abstimmung. Um diese durchführen zu können oder deren Ergebnisse zu sehen, bitte hier klicken.</span></a></b>");
            return JoomlaRemDef;
        }
    }
}
