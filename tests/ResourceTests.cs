/*
 * Reads the names of the WPF resources compiled into the assembly that holds jNotNullRule. It
 * checks that a fixed set of compiled XAML dictionaries and images is among them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using solbeBex.Client.Presentation.jBinding.BaseValidationRules;
using Xunit;

namespace solbeBex.Client.Presentation.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// The dictionaries, the theme and the images that the container and the controls load by
        /// pack URI are built into the assembly.
        /// </summary>
        [Fact]
        public void ResourcesLoadedByPackUriAreBuiltIn()
        {
            var assembly = typeof(jNotNullRule).Assembly;
            var names = new List<string>();
            // WPF stores compiled XAML as .baml, along with Resource items, in the manifest
            // resource whose name ends in .g.resources. Its keys are lower-case relative paths,
            // which is why the expected names below are lower case.
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("solbeBex.Client.Presentation.Wpf.g.resources")))
            {
                var entry = reader.GetEnumerator();
                while (entry.MoveNext())
                    names.Add((string)entry.Key);
            }

            var expected = new[]
                               {
                                   "commondictionary.baml", "defaultvisualstyle.baml", "defaultwpfvisualstyle.baml",
                                   "errortooltiptemplate.baml", "themes/generic.baml",
                                   "resources/error.png", "resources/warning.png", "resources/info.png", "resources/question.png",
                                   "resources/delete.png", "resources/cancel_close_dialog_upper_btn.png"
                               };
            // Except leaves only the expected names that were not found, so extra resources in the
            // assembly do not fail the test; only a missing one does.
            Assert.Empty(expected.Except(names));
        }
    }
}
