/*
 * Records which EJ control each generated screen renders. The templates key it by the screen name
 * followed by the entity name, for example ProductScreenProduct, and store the control kind, for
 * example ejGridPaging.
 */
namespace EJ.Web.Editors
{
    using System.Collections.Generic;

    public static class RenderedList
    {
        public static readonly Dictionary<string, string> items = new Dictionary<string, string>();
    }
}
