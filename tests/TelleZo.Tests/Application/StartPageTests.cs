/*
 * Finds which compiled BAML resource of the TelleZo assembly is the application definition. It
 * does so by searching every entry of TelleZo.g.resources for the x:Class name read from App.xaml.
 * It then resolves App.xaml's StartupUri against that entry's path and requires the resulting
 * .baml to be among the resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace TelleZo.Tests.Application
{
    /// <summary>The program's start: WPF resolves StartupUri against the resource of the application definition.</summary>
    public class StartPageTests
    {
        [Fact]
        public void StartPageIsFoundFromTheApplicationDefinition()
        {
            XElement definition = XElement.Load(Path.Combine(TestDatabase.Root(), "TelleZo", "src", "App.xaml"));
            string appClass = (string)definition.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            // A BAML string is its length, then its characters: the application definition's BAML names its x:Class.
            byte[] classRecord = new[] { (byte)appClass.Length }.Concat(Encoding.UTF8.GetBytes(appClass)).ToArray();

            Dictionary<string, byte[]> baml = new Dictionary<string, byte[]>();
            using (Stream stream = Assembly.Load("TelleZo").GetManifestResourceStream("TelleZo.g.resources"))
            using (ResourceReader reader = new ResourceReader(stream))
                foreach (DictionaryEntry entry in reader)
                {
                    MemoryStream copy = new MemoryStream();
                    ((Stream)entry.Value).CopyTo(copy);
                    baml[(string)entry.Key] = copy.ToArray();
                }
            // Single fails when no entry, or more than one, contains the class record.
            string app = baml.Keys.Single(key => Contains(baml[key], classRecord));

            Uri start = new Uri(new Uri("http://application/" + app), (string)definition.Attribute("StartupUri"));
            string page = start.AbsolutePath.TrimStart('/').ToLowerInvariant().Replace(".xaml", ".baml");
            Assert.True(baml.ContainsKey(page), app + " resolves its start page to " + page + ", which is not compiled");
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            // Tries each start i at which part still fits, counting matching bytes in j; a full
            // count means part occurs at i.
            for (int i = 0, j = 0; i + part.Length <= data.Length; i++, j = 0)
            {
                while (j < part.Length && data[i + j] == part[j]) j++;
                if (j == part.Length) return true;
            }
            return false;
        }
    }
}
