/*
 * The code-behind scripts that the screen templates add. Each is a format string: {0} takes the
 * screen name and {1} the content item's name, and literal braces are doubled. The script is the
 * render function of that content item's custom control, and draws it with the EJ widget that the
 * script's name gives.
 */
namespace EJ.Web.Resources
{
    /// <summary>
    /// Each property builds its script from a verbatim literal, so newlines and indentation reach
    /// the code-behind as written, and every doubled brace becomes a single brace once
    /// string.Format fills the two placeholders.
    /// </summary>
    internal static class EJControlResource
    {
        /// <summary>
        /// The grid is created inside the then callback of load(), so dataSource is read only after
        /// the collection's load has resolved.
        /// </summary>
        internal static string ejGrid
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    var grid = $('<div></div>').appendTo($(element));
    contentItem.value.load().then(function () {{
        grid.ejGrid({{ dataSource: contentItem.value.data }});
    }});
}};";
            }
        }

        /// <summary>
        /// Same as ejGrid plus paging at ten rows per page; formatted with ProductScreen and
        /// Product it starts myapp.ProductScreen.Product_render and configures grid.ejGrid({
        /// dataSource: contentItem.value.data, allowPaging: true, pageSettings: { pageSize: 10 }
        /// }).
        /// </summary>
        internal static string ejGridPaging
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    var grid = $('<div></div>').appendTo($(element));
    contentItem.value.load().then(function () {{
        grid.ejGrid({{ dataSource: contentItem.value.data, allowPaging: true, pageSettings: {{ pageSize: 10 }} }});
    }});
}};";
            }
        }

        /// <summary>
        /// Same as ejGrid with column sorting switched on.
        /// </summary>
        internal static string ejGridSorting
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    var grid = $('<div></div>').appendTo($(element));
    contentItem.value.load().then(function () {{
        grid.ejGrid({{ dataSource: contentItem.value.data, allowSorting: true }});
    }});
}};";
            }
        }

        /// <summary>
        /// The schedule takes its appointments through appointmentSettings.dataSource rather than a
        /// top-level dataSource.
        /// </summary>
        internal static string ejSchedule
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    var schedule = $('<div></div>').appendTo($(element));
    contentItem.value.load().then(function () {{
        schedule.ejSchedule({{ appointmentSettings: {{ dataSource: contentItem.value.data }} }});
    }});
}};";
            }
        }

        /// <summary>
        /// The owners list holds each distinct ResourceId in first-seen order, and each owner is
        /// mapped to an id and text pair, so ResourceIds 2, 1, 2 give [{id: 2, text: '2'}, {id: 1,
        /// text: '1'}]; the group entry 'Owners' must match the resource's name for grouping to
        /// apply.
        /// </summary>
        internal static string ejScheduleMultipleResource
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    var schedule = $('<div></div>').appendTo($(element));
    contentItem.value.load().then(function () {{
        var owners = [];
        contentItem.value.data.forEach(function (appointment) {{
            if (owners.indexOf(appointment.ResourceId) < 0) {{
                owners.push(appointment.ResourceId);
            }}
        }});
        schedule.ejSchedule({{
            appointmentSettings: {{ dataSource: contentItem.value.data, resourceFields: 'ResourceId' }},
            group: {{ resources: ['Owners'] }},
            resources: [{{
                field: 'ResourceId', title: 'Owner', name: 'Owners',
                resourceSettings: {{
                    dataSource: owners.map(function (id) {{ return {{ id: id, text: String(id) }}; }}),
                    id: 'id', text: 'text'
                }}
            }}]
        }});
    }});
}};";
            }
        }

        /// <summary>
        /// Here {1} appears twice, in the function name and in reportPath, so an item named
        /// InvoiceReport loads InvoiceReport.rdl; unlike the other scripts it never reads
        /// contentItem.value.
        /// </summary>
        internal static string ejReportViewer
        {
            get
            {
                return @"myapp.{0}.{1}_render = function (element, contentItem) {{
    $('<div></div>').appendTo($(element)).ejReportViewer({{
        reportServiceUrl: '../api/ReportApi',
        reportPath: '{1}.rdl'
    }});
}};";
            }
        }
    }
}
