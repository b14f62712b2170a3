/*
 * Holds the news-feed settings and a WPF converter that renders news body text as inline content
 * with hyperlinks, and defines the news item exchanged through protobuf. The settings object is a
 * lazily created singleton, loaded on first access from NewsFeed.cg in the working directory. It
 * stores the last viewed news id and the server address. The converter's Convert hands any text
 * containing '[' to ConvertLinks, which turns each bracketed piece into a Hyperlink or a Run and
 * leaves the rest as plain runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Parsers;
using ProtoBuf;

namespace ZenreVex.NewsFeed
{
    [ProtoContract]
    public class ConfigNewsFeed : SingleFileObject<ConfigNewsFeed>
    {
        private static ConfigNewsFeed instance;
        private int lastViewedNewsId = 0;

        /// <summary>
        /// Singleton instance of a class
        /// </summary>
        public static ConfigNewsFeed Instance
        {
            get
            {
                // Not locked, so two threads reaching this at once could each create and load
                // their own copy.
                if (instance == null)
                    instance = new ConfigNewsFeed().Load();

                return instance;
            }
        }

        /// <summary>
        /// Binds this object to the proto save/load helper and a file path based on the current
        /// directory, so the file found depends on the process's working directory at construction.
        /// </summary>
        public ConfigNewsFeed()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\NewsFeed.cg")
        {
        }

        [ProtoMember(1)]
        public int LastViewedNewsId
        {
            get { return lastViewedNewsId; }
            set { lastViewedNewsId = value; }
        }

        /// <summary>
        /// Address of the news server's GetNews method; the language is added as a query parameter.
        /// </summary>
        [ProtoMember(2)]
        public string Url { get; set; } = "http://newsprovider.example/NewsFeedAPI/GetNews";
    }

    public class NewsFeedBodyConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string str = (string) value;

            // A null value or text without '[' has no link markup, so it is shown as a single
            // wrapped text block.
            if (str?.Contains("[") != true)
                return new TextBlock() { Text = str, TextWrapping = TextWrapping.Wrap };

            var textBlock = new TextBlock() { TextWrapping = TextWrapping.Wrap };

            ConvertLinks(str).ForEach(l => textBlock.Inlines.Add(l));

            return textBlock;
        }

        private IEnumerable<Inline> ConvertLinks(string textWithLinks)
        {
            foreach (string parse in textWithLinks.Split('['))
            {
                // Tag doesn't exist, keep plain text
                if (!parse.Contains("]"))
                {
                    yield return new Run(parse);
                    continue;
                }

                string url;
                // A reader with ReadUntil and Skip from the project's helpers, not
                // System.IO.StringReader.
                StringReader stringReader = new StringReader(parse);

                string textUnderLink = stringReader.ReadUntil(']');
                url = stringReader.Skip(1).SkipSpaces().Skip(1).ReadUntil(')');
                // Steps over ')' and keeps the trailing text, " now" in the example, to emit after
                // the link.
                var text = stringReader.Skip(1).ReadToEnd();

                Uri uri = null;
                // A url that is not a valid absolute URI is emitted as the raw piece, without its
                // leading '['.
                if (url != null && !Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    yield return new Run(parse);
                    continue;
                }
                
                if (url != null)
                {
                    var hyperlink = new Hyperlink(new Run(textUnderLink) as Inline)
                    {
                        NavigateUri = uri
                    };
                    // Opens the link through UrlHelper on click; setting NavigateUri alone does
                    // not open a browser outside a navigation host.
                    hyperlink.RequestNavigate += (sender, e) => { UrlHelper.OpenUrl(url); };
                    yield return hyperlink;
                }
                else
                {
                    yield return new Run(textUnderLink);
                }

                if (text != null)
                    yield return new Run(text);
            }
        }
    }

    /// <summary>
    /// A news item as sent by the server. Only members with ProtoMember numbers are serialized; the
    /// image size and click-url properties are not.
    /// </summary>
    [ProtoContract]
    public class News
    {
        private int id;
        private string title;
        private string body;
        private DateTime date;
        private string imageUrl;

        private Languages language;
        private double imageWidth;
        private double imageHeight;
        
        /// <summary>
        /// Url of webpage that we should navigate to after clicking on image
        /// </summary>
        private string imageClickUrl;

        [ProtoMember(1)]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [ProtoMember(2)]
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        [ProtoMember(3)]
        public string Body
        {
            get { return body; }
            set { body = value; }
        }

        [ProtoMember(4)]
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        [ProtoMember(5)]
        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        [ProtoMember(6)]
        public Languages Language
        {
            get { return language; }
            set { language = value; }
        }

        public double ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        public double ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        public string ImageClickUrl
        {
            get { return imageClickUrl; }
            set { imageClickUrl = value; }
        }

        /// <summary>
        /// True only when ImageUrl has non-whitespace text, so a null, empty or blank url means no
        /// image.
        /// </summary>
        public bool HasImage => !string.IsNullOrWhiteSpace(ImageUrl);
    }
}
