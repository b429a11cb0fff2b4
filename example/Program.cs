/*
 * The start: an example host that does the designer's part. It composes the screen template
 * factories of the EJ.Web.Design assembly by MEF and reads their metadata. With no arguments it
 * lists the templates and their icons; with a template id, a screen name and an optional entity
 * name it generates that screen on the stand-in designer host from stubs/ and prints the result.
 */
namespace EJ.Web.Example
{
    using EJ.Web.Editors;
    using Microsoft.LightSwitch.Designers.ScreenTemplates.Model;
    using Microsoft.LightSwitch.Model;
    using Microsoft.LightSwitch.Model.Storage;
    using Stubs;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    internal static class Program
    {
        private static readonly Assembly designAssembly = typeof(RenderedList).Assembly;

        private static int Main(string[] args)
        {
            var container = new CompositionContainer(new AssemblyCatalog(designAssembly));
            var factories = container.GetExports<IScreenTemplateFactory, IDictionary<string, object>>().ToList();
            if (args.Length == 0)
            {
                foreach (var factory in factories)
                {
                    var metadata = (IScreenTemplateMetadata)factory.Value.CreateScreenTemplate();
                    Console.WriteLine("{0} ({1})", factory.Metadata["TemplateId"], factory.Metadata["TargetPlatform"]);
                    Console.WriteLine("  {0}: {1}", metadata.DisplayName, metadata.Description);
                    Console.WriteLine("  screen name format: {0}", metadata.ScreenNameFormat);
                    Console.WriteLine("  preview image: {0} bytes, small icon: {1} bytes", IconSize(metadata.PreviewImage), IconSize(metadata.SmallIcon));
                }
                return 0;
            }

            var chosen = factories.FirstOrDefault(factory => (string)factory.Metadata["TemplateId"] == args[0]);
            if (chosen == null || args.Length < 2)
            {
                Console.Error.WriteLine("{0}; known ids: {1}", chosen == null ? "Unknown template id " + args[0] : "Usage: <template id> <screen name> [entity name]", string.Join(", ", factories.Select(factory => factory.Metadata["TemplateId"])));
                return 1;
            }

            var host = new DesignerHost(args[1], args.Length > 2 ? args[2] : null);
            chosen.Value.CreateScreenTemplate().Generate(host);
            Console.WriteLine("Content items:");
            Print(host.ScreenTabPagesContentItem, 1);
            Console.WriteLine("Code-behind:");
            Console.WriteLine(host.CodeBehind);
            Console.WriteLine("RenderedList.items:");
            foreach (var item in RenderedList.items)
            {
                Console.WriteLine("  {0} = {1}", item.Key, item.Value);
            }
            return 0;
        }

        /// <summary>
        /// A URI such as /EJ.Web.Design;component/Resources/ScreenTemplateImages/GridTemplateLarge.png
        /// names the resource by the path after ";component/".
        /// </summary>
        private static long IconSize(Uri icon)
        {
            string path = icon.OriginalString.Substring(icon.OriginalString.IndexOf(";component/") + ";component/".Length);
            using (Stream stream = designAssembly.GetManifestResourceStream(path))
            {
                return stream.Length;
            }
        }

        private static void Print(ContentItem item, int depth)
        {
            string binding = item.Kind.HasValue ? item.Kind.ToString() : item.DataSource is ScreenCollectionProperty ? "bound to " + ((ScreenCollectionProperty)item.DataSource).PropertyType : "root";
            Console.WriteLine("{0}{1} [{2}] view: {3}{4}", new string(' ', depth * 2), item.Name, binding, item.View ?? "-", item.IsExpanded ? ", expanded" : string.Empty);
            foreach (var value in item.ControlPropertyValues)
            {
                Console.WriteLine("{0}  {1} = {2}", new string(' ', depth * 2), value.Key, value.Value);
            }
            foreach (var child in item.ChildItems)
            {
                Print(child, depth + 1);
            }
        }
    }
}
