/*
 * Downloads an RSS feed and turns each channel item into a FeedItem, filling PictureLink with an
 * image address cut out of the item's description text. GetFeedItems runs synchronously. Any
 * exception during the download or parsing is caught, so the caller gets the items added before
 * that point, possibly none. The static ReadFinish flag is set to true on every return, failed or
 * not, so other code can check whether a read has ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using AlvaVel.Common;
using System.Text.RegularExpressions;

namespace AlvaVel.Helpers
{
    public class FeedItem
    {
        public FeedItem()
        {
        }
        public string Title { get; set; }
        public string Link { get; set; }
        public string PictureLink { get; set; }
        public DateTime PubDate { get; set; }
        public string Creator { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
    }

    static class FeedService
    {
        /// <summary>
        /// Backing field for ReadFinish; GetFeedItems only ever sets it to true.
        /// </summary>
        static bool v_ReadFinish;
        public static bool ReadFinish
        {
            get { return v_ReadFinish; }
            set { v_ReadFinish = value; }
        }

        internal static List<FeedItem> GetFeedItems(string url)
        {
            List<FeedItem> result = new List<FeedItem>();

            try
            {
                WebRequest request = WebRequest.Create(url);
                // The timeout is in milliseconds, so the request gives up after ten seconds and
                // the catch returns an empty list.
                request.Timeout = 10000;
                var response = request.GetResponse().GetResponseStream();

                var doc = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as DTDs referenced
                // by the feed.
                doc.XmlResolver = null;
                doc.Load(response);

                var nsmgr = new XmlNamespaceManager(doc.NameTable);
                // The dc and content prefixes are registered with the URIs the root element
                // declares, so the dc:creator and content:encoded XPath queries below can resolve.
                nsmgr.AddNamespace("dc", doc.DocumentElement.GetNamespaceOfPrefix("dc"));
                nsmgr.AddNamespace("content", doc.DocumentElement.GetNamespaceOfPrefix("content"));

                // Only the rss/channel/item layout is read, so a feed with another root yields no
                // items.
                XmlNodeList xnItems = doc.SelectNodes("rss/channel/item");
                for (int i = 0; i < xnItems.Count; i++)
                {
                    FeedItem item = new FeedItem();

                    if (xnItems[i].SelectSingleNode("title") != null)
                    {
                        item.Title = xnItems[i].SelectSingleNode("title").InnerText;
                    }

                    if (xnItems[i].SelectSingleNode("link") != null)
                    {
                        item.Link = xnItems[i].SelectSingleNode("link").InnerText;
                    }

                    if (xnItems[i].SelectSingleNode("pubDate") != null)
                    {
                        // The date is parsed with the current culture; a pubDate that fails to
                        // parse throws, and the catch then drops this item and every later one.
                        item.PubDate = Convert.ToDateTime(xnItems[i].SelectSingleNode("pubDate").InnerText);
                    }

                    if (xnItems[i].SelectSingleNode("dc:creator", nsmgr) != null)
                    {
                        item.Creator = xnItems[i].SelectSingleNode("dc:creator", nsmgr).InnerText;
                    }

                    if (xnItems[i].SelectSingleNode("category") != null)
                    {
                        item.Category = xnItems[i].SelectSingleNode("category").InnerText;
                    }

                    if (xnItems[i].SelectSingleNode("description") != null)
                    {
                        item.Description = xnItems[i].SelectSingleNode("description").InnerText;
                    }

                    if (xnItems[i].SelectSingleNode("content:encoded", nsmgr) != null)
                    {
                        item.Content = xnItems[i].SelectSingleNode("content:encoded", nsmgr).InnerText;
                    }
                    else
                    {
                        // When there is no content:encoded element, the description doubles as the
                        // content.
                        item.Content = item.Description;
                    }

                    //*****************************************
                    //Neues Bild für Artikel mit heraussuchen
                    //*****************************************
                    var SourceText = item.Description ?? "";

                    // The image search takes the first occurrence of the chosen extension in the
                    // description and walks left from it to the nearest "http", so the address is
                    // whatever lies between them.
                    var countSlice = 0;
                    var https = "http";
                    var endString = "";
                    var sFileName = "";
                    var ConvertString = "";
                    var pic = false;

                    //Wenn JPG dann
                    if (SourceText.Contains(".jpg"))
                    {
                        // The four checks run in sequence and a later match overwrites endString,
                        // so PNG beats JPG and upper case beats lower case; pic records that an
                        // upper-case extension was chosen at some point.
                        endString = ".jpg";
                    }

                    //Wenn JPG dann
                    if (SourceText.Contains(".JPG"))
                    {
                        endString = ".JPG";
                        pic = true;
                    }

                    //Wenn PNG dann
                    if (SourceText.Contains(".png"))
                    {
                        endString = ".png";
                    }

                    //Wenn PNG dann
                    if (SourceText.Contains(".PNG"))
                    {
                        endString = ".PNG";
                        pic = true;
                    }

                    //*******************************************
                    //Wenn irgendwas von beidem enthalten ist
                    //*******************************************
                    if (endString.Length > 0)
                    {
                        var len = https.Length;

                        // The 4 added moves the cut point past the four-character extension; the
                        // search starts at index 1, so an extension at index 0 is not found.
                        countSlice = SourceText.IndexOf(endString, 1) + 4;

                        //Slice jetzt den Teil aus string um den letzten Punkt zu removen
                        ConvertString = SourceText.Substring(0, countSlice).TrimEnd();

                        //Suche ab den Punkt nach unten, wo die Bild URL beginnt
                        var index = ConvertString.IndexOf(https, 1);

                        // The window runs from count to countSlice and grows one character
                        // leftward per pass until it contains "http" or count drops below zero.
                        // Example: with "http" at index 10 and ".jpg" at index 20, countSlice is
                        // 24, and the window first contains "http" when count is 10, giving a
                        // 14-character address.
                        var count = countSlice - 1;
                        string test = "";
                        do
                        {
                            test = ConvertString.Substring(count, countSlice - count).Trim();
                            count--;
                        }
                        while (!test.Contains(https) && count >= 0);
                        // When no "http" appears before the extension, the fixed placeholder image
                        // address is used.
                        if (!test.Contains(https))
                        {
                            test = "https://www.newsportal.example/images/NoPicture.png";
                        }


                        // Upper-case extensions are lowered so the stored link ends in .jpg or
                        // .png.
                        if (pic)
                        {
                            if (test.Contains(".JPG"))
                            {
                                test = Regex.Replace(test, ".JPG", ".jpg");
                            }

                            if (test.Contains(".PNG"))
                            {
                                test = Regex.Replace(test, ".PNG", ".png");
                            }
                            pic = false;
                        }

                        sFileName = test;
                    }
                    else
                    {
                        // A description without any of the four extensions also gets the
                        // placeholder address.
                        sFileName = "https://www.newsportal.example/images/NoPicture.png";
                    }
                    item.PictureLink = sFileName;

                    result.Add(item);
                }
            }
            catch (Exception Err)
            { }

            // Set after the catch, so the flag turns true after a failed read as well.
            ReadFinish = true;
            return result;
        }
    }
}
