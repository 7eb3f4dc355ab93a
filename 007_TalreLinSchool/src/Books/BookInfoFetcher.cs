/*
 * Loads a product's book list, where each book holds a name, page-label and page-URI format
 * strings and a page range, and expands each book into label/URI page pairs. Initialize first
 * tries the bundle cached in the given data storage. Failing that, it downloads JSON from a URI
 * built from the app major version, the product and any non-default UI locale, parses it with
 * JsonUtility and caches it when it holds books. A null bundle raises OnFetchError with a
 * localized message and leaves the previous bundle in place. GetAllBookInfo and GetAllBookName
 * read the bundle kept by Initialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using TalreLin.AccountServices.Localization;
using TalreLin.AccountServices.Utilities;
using TalreLin.Analytics;
using TalreLin.School.Products;
using Newtonsoft.Json;
using UnityEngine;
using VALROVIA.Analytics;
using VALROVIA.Core;
using VALROVIA.Glocalization;
using VALROVIA.Persistence;
using DataStorageAmplitudeContext = TalreLin.AccountServices.Analytics.Amplitude.DataStorageAmplitudeContext;

namespace TalreLin.School.Books
{
    public class BookInfoFetcher
    {
        public const string storageKey = "BookLocation.BookBundle";
        public const string root = "https://content.example/";

        private const int defaultTimeout = 5000;

        public delegate void BookLocationExceptionEvent(Exception exception);
        public event BookLocationExceptionEvent OnFetchError;

        [Serializable]
        public sealed class BookInfo : IEquatable<BookInfo>
        {
            [SerializeField] public string bookName;
            [SerializeField] public string pageFormat;
            [SerializeField] public string pathFormat;
            [SerializeField] public int firstPageIndex;
            [SerializeField] public int lastPageIndex;

            /// <summary>
            /// Enum.Parse throws when bookName is not a BookName member name.
            /// </summary>
            [JsonIgnore] public BookName BookName => (BookName)Enum.Parse(typeof(BookName), bookName);

            [JsonIgnore] public IEnumerable<BookPage> Pages => Enumerable.Range(firstPageIndex, PageCount).Select(GetPageWithIndex);
            /// <summary>
            /// The range is inclusive: first 1 and last 10 give 10 pages. If last equals first
            /// minus one there are no pages, and a lower last makes the count negative, so
            /// Enumerable.Range throws.
            /// </summary>
            [JsonIgnore] public int PageCount => lastPageIndex - firstPageIndex + 1;
            /// <summary>
            /// Both format strings receive the page number as argument {0}, so pageFormat "p{0}"
            /// with index 3 gives the label "p3".
            /// </summary>
            BookPage GetPageWithIndex(int index) => new BookPage { index = string.Format(pageFormat, index), uri = string.Format(pathFormat, index) };
            public bool Equals(BookInfo other) =>
                bookName == other.bookName &&
                pageFormat == other.pageFormat &&
                pathFormat == other.pathFormat &&
                firstPageIndex == other.firstPageIndex &&
                lastPageIndex == other.lastPageIndex;

            public override bool Equals(object obj) => obj is BookInfo other && Equals(other);

            public override int GetHashCode()
            {
                unchecked
                {
                    // Fields are combined with the multiplier 397, and unchecked lets the
                    // multiplication wrap on overflow instead of throwing.
                    var hashCode = (bookName != null ? bookName.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (pageFormat != null ? pageFormat.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (pathFormat != null ? pathFormat.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ firstPageIndex;
                    hashCode = (hashCode * 397) ^ lastPageIndex;
                    return hashCode;
                }
            }
        }

        [Serializable]
        public sealed class BookInfoBundle : IEquatable<BookInfoBundle>
        {
            public List<BookInfo> Books
            {
                // Recreates the list if deserialization left the field null.
                get => books ?? (books = new List<BookInfo>());
                set => books = value;
            }

            /// <summary>
            /// Equality is one-sided and set-based: it is true when every book here also appears in
            /// other, so {A} equals {A,B} but {A,B} does not equal {A}, and duplicates are ignored.
            /// </summary>
            public bool Equals(BookInfoBundle other) => !Books.Except(other.Books).Any();
            public override bool Equals(object obj) => obj is BookInfoBundle other && Equals(other);
            /// <summary>
            /// List&lt;T&gt; keeps object's hash, so this value depends on the list instance rather
            /// than its contents.
            /// </summary>
            public override int GetHashCode() => Books.GetHashCode();
            [SerializeField] List<BookInfo> books = new List<BookInfo>();
        }

        public class BookPage
        {
            public string index;
            public string uri;

            /// <summary>
            /// The conversions map a page to a pair keyed by its label, with the URI as the value.
            /// </summary>
            public static implicit operator KeyValuePair<string, string>(BookPage bookPage) =>
                new KeyValuePair<string, string>(bookPage.index, bookPage.uri);

            public static implicit operator BookPage(KeyValuePair<string, string> kvp) =>
                new BookPage { index = kvp.Key, uri = kvp.Value };
        }

        const string bookBundleFileName = "BookInfoBundle.json";
        const string locateErrorLocalizationKey = "Gym.Hub.CouldNotLocateBooks";

        readonly string product;
        readonly IFullDataStorage dataStorage;
        readonly LocaleManager localeManager;
        BookInfoBundle bookInfoBundle;

        public BookInfoBundle GetBookInfoBundle() => bookInfoBundle;

        public BookInfoFetcher(string product, IFullDataStorage dataStorage, LocaleManager localeManager)
        {
            this.product = product;
            this.dataStorage = dataStorage;
            this.localeManager = localeManager;
        }

        public BookInfoFetcher(ProductInfo productInfo, IFullDataStorage dataStorage, LocaleManager localeManager) : this(productInfo.Name, dataStorage, localeManager)
        {
        }

        public void Initialize(bool forceRefresh = false)
        {
            var bundle = GetRawBookBundle(forceRefresh);
            if (bundle == null)
            {
                OnFetchError?.Invoke(new Exception(LegacyLocalizationManager.Get(locateErrorLocalizationKey)));
                return;
            }
            
            bookInfoBundle = bundle;
        }

        public IEnumerable<BookInfo> GetAllBookInfo() => bookInfoBundle.Books;
        public IEnumerable<BookName> GetAllBookName() => bookInfoBundle.Books.Select(bookInfo => bookInfo.BookName);

        string BookBundleUri
        {
            get
            {
                // With major version 3, product "Math" and a non-default culture "fr", the result
                // is root + "3/Math/Gym/fr/BookInfoBundle.json"; the default locale adds no
                // culture segment.
                var uri = new StringBuilder()
                    .Append(root)
                    .Append(AppInfoUtility.GetVersionMajor())
                    .Append("/")
                    .Append(product)
                    .Append("/Gym/");

                var defaultCultureInfo = localeManager.DefaultLocaleUI;
                var cultureInfo = localeManager.CurrentLocaleUI;
                if (defaultCultureInfo != cultureInfo)
                    uri.Append(cultureInfo.CultureName).Append("/");

                uri.Append(bookBundleFileName);
                return uri.ToString();
            }
        }

        BookInfoBundle GetRawBookBundle(bool forceRefresh = false)
        {
            // The stored bundle wins unless forceRefresh is set. The callback deletes the key it
            // is given, and when TryGetSafe fails the code falls through to the download.
            if (!forceRefresh && dataStorage.HasKey(storageKey) &&
                dataStorage.TryGetSafe<BookInfoBundle>(storageKey, out var existingValue, (k, v) => dataStorage.DeleteKey(k)))
            {
                return existingValue;
            }

            var st = FetchWebBookBundle();

            BookInfoBundle bundle = null;
            if (!string.IsNullOrEmpty(st))
            {
                bundle = JsonUtility.FromJson<BookInfoBundle>(st);
                // Only a non-empty bundle is stored, so an empty answer is downloaded again next
                // time.
                if (bundle.Books.Any())
                {
                    dataStorage.Set(storageKey, bundle);
                }
            }
            else
            {
                // A failed or empty download yields an empty bundle rather than null, so
                // Initialize raises no error for it and nothing is cached.
                bundle = new BookInfoBundle();
            }


            return bundle;
        }

        string FetchWebBookBundle()
        {
            string st;
            var uri = BookBundleUri;
            try
            {
                var webRequest = WebRequest.Create(uri);
                webRequest.Method = "GET";
                webRequest.Timeout = defaultTimeout;
                // The request is synchronous with a 5000 ms timeout. Any failure, including a
                // timeout, is logged and turned into an empty string.
                st = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
            }
            catch (Exception e)
            {
                st = "";
                Debug.LogErrorFormat("Something went wrong when retrieving content from {0}: {1}", uri, e);
            }

            return st;
        }
    }
}
