/*
 * Wraps one HttpClient with its own cookie jar as a browser session on the site under test, so the
 * cookie set at login goes out on every later call from that instance. Redirects are not followed,
 * which lets tests read the Location header. Text and PostText fail the test on any non-200 answer
 * and put the body in the message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>A browser session on the running site: one cookie jar, redirects not followed.</summary>
    public class Site
    {
        /// <summary>
        /// The SITE_URL environment variable overrides the local default.
        /// </summary>
        public static readonly string Root = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
        readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Root) };

        public static Site LoggedIn(string name, string pwd)
        {
            var site = new Site();
            // A successful login answers with a redirect to the admin index; anything else fails
            // here.
            var answer = site.Post("/login.aspx", "username", name, "password", pwd);
            Assert.Equal("/admin/index1.aspx", answer.Headers.Location.OriginalString);
            return site;
        }

        /// <summary>
        /// .Result blocks until the answer arrives.
        /// </summary>
        public HttpResponseMessage Get(string path) => http.GetAsync(path).Result;

        public HttpResponseMessage Post(string path, params string[] pairs)
        {
            var form = new List<KeyValuePair<string, string>>();
            // pairs is read as name, value, name, value; an odd count throws on the missing value.
            for (int i = 0; i < pairs.Length; i += 2) form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            return http.PostAsync(path, new FormUrlEncodedContent(form)).Result;
        }

        public string Text(string path) => Body(Get(path));

        public string PostText(string path, params string[] pairs) => Body(Post(path, pairs));

        static string Body(HttpResponseMessage answer)
        {
            string text = answer.Content.ReadAsStringAsync().Result;
            Assert.True(answer.StatusCode == HttpStatusCode.OK, answer.StatusCode + ": " + text);
            return text;
        }
    }
}
