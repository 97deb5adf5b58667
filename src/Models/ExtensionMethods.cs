/*
 * Defines the request and response shapes for DataTables server-side grids, small JSON and
 * drop-down holders, an authorize attribute, and reflection-based extension methods. DTParameters
 * is bound from the grid's post. Its SortOrder text feeds SortBy, which orders an IQueryable
 * through System.Linq.Dynamic.Core, and the page of rows goes back in a DTResult. ToExpando turns
 * an object graph into nested ExpandoObjects. ForceType copies matching scalar properties from one
 * class into another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RestSharp;
using Newtonsoft.Json;
using WebsiteProject.Helper;
using System.Data;
using System.Collections.Concurrent;
using Dapper;

namespace WebsiteProject.Models
{
    public enum DTOrderDir
    {
        ASC,
        DESC
    }

    /// <summary>
    /// A DataTables server-side request, posted by the grids as JSON. SortOrder is the data name of
    /// the first ordered column, followed by " DESC" when it is sorted downwards.
    /// </summary>
    public class DTParameters
    {
        /// <summary>
        /// The grid's request counter. It is echoed back in DTResult.draw so the grid can match
        /// each reply to its request.
        /// </summary>
        public int Draw { get; set; }
        public DTColumn[] Columns { get; set; }
        public DTOrder[] Order { get; set; }
        /// <summary>
        /// Start is the zero-based row offset, and Length is the page size.
        /// </summary>
        public int Start { get; set; }
        public int Length { get; set; }
        public DTSearch Search { get; set; }
        public string Para0 { get; set; }
        public string Para1 { get; set; }

        public string SortOrder
        {
            get
            {
                // Null arrays, no order entry, or a column index past the end all give null, which
                // SortBy treats as "leave unsorted".
                if (Columns == null || Order == null || Order.Length == 0 || Order[0].Column >= Columns.Length)
                    return null;
                // Example: Columns[2].Data "Name" with Order[0] = {Column 2, DESC} gives "Name
                // DESC", and with ASC gives "Name". Order entries after the first are ignored.
                return Columns[Order[0].Column].Data + (Order[0].Dir == DTOrderDir.DESC ? " DESC" : "");
            }
        }
    }

    public class DTColumn
    {
        public string Data { get; set; }
        public string Name { get; set; }
        public bool Searchable { get; set; }
        public bool Orderable { get; set; }
        public DTSearch Search { get; set; }
    }

    public class DTOrder
    {
        public int Column { get; set; }
        public DTOrderDir Dir { get; set; }
    }

    public class DTSearch
    {
        public string Value { get; set; }
        public bool Regex { get; set; }
    }

    public class DTResult<T>
    {
        /// <summary>
        /// The lower-case names make the serialized JSON use the keys the DataTables client reads:
        /// draw, data, recordsFiltered, recordsTotal.
        /// </summary>
        public int draw { get; set; }
        public List<T> data { get; set; }
        /// <summary>
        /// recordsFiltered counts rows after the search filter, and recordsTotal counts rows before
        /// it.
        /// </summary>
        public int recordsFiltered { get; set; }
        public int recordsTotal { get; set; }
    }

    /// <summary>A key and a text, for drop-down lists ("K", "V").</summary>
    public class KeyValueItem<TK, TV>
    {
        public KeyValueItem(TK k, TV v) { K = k; V = v; }
        public TK K { get; set; }
        public TV V { get; set; }
    }

    /// <summary>A one-value JSON answer.</summary>
    public class Msg<T>
    {
        public Msg(T message) { Message = message; }
        public T Message { get; set; }
    }

    /// <summary>Every page of a controller so marked needs a signed-in user.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class AuthorizeControllerAttribute : System.Web.Mvc.AuthorizeAttribute
    {
    }
}

namespace WebsiteProject.Controllers
{
    public static class ExtensionMethods
    {
        public static ExpandoObject ToExpando(this object obj)
        {
            IDictionary<String, object> expando = new ExpandoObject();

            // TypeDescriptor also reads the properties of anonymous types, so anonymous
            // projections can be converted.
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                var value = property.GetValue(obj);


                // Nulls, enums, primitives, strings, Guid, date and time values, and any
                // IEnumerable are stored as they are. Any other value is converted recursively, so
                // a nested object becomes a nested ExpandoObject, while list elements are left
                // unconverted.
                expando.Add(property.Name, value == null || new[] { typeof(Enum), typeof(string),typeof(char),typeof(Guid), typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(sbyte), typeof(ushort), typeof(uint), typeof(ulong), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(System.Collections.IEnumerable) }.Any(type => type.IsInstanceOfType(value)) ? value : value.ToExpando());
            }

            return (ExpandoObject)expando;
        }

        /// <summary>
        /// Orders by a grid's sort text ("Name" or "Name DESC"). A name the element type does not
        /// have leaves the order as it is.
        /// </summary>
        public static IQueryable<T> SortBy<T>(this IQueryable<T> source, string sortOrder)
        {
            // Only the first word is checked, and only against T's public properties,
            // case-sensitively. "Name DESC" checks "Name", while a dotted path such as
            // "Profile.Name" fails the check and leaves the query unsorted.
            if (string.IsNullOrWhiteSpace(sortOrder) || typeof(T).GetProperty(sortOrder.Split(' ')[0]) == null)
                return source;
            // Dynamic LINQ parses the text, so "Name DESC" becomes a descending order on Name.
            return System.Linq.Dynamic.Core.DynamicQueryableExtensions.OrderBy(source, sortOrder);
        }

        /// <summary>
        /// Copies the public properties of the same name and a fitting type into a new T, such as
        /// an entity into its view model and back. Collections and navigations are not copied.
        /// </summary>
        public static T ForceType<T>(this object source) where T : new()
        {
            // Target properties with no matching source property keep the defaults set by T's
            // parameterless constructor.
            T target = new T();
            foreach (var to in typeof(T).GetProperties().Where(x => x.CanWrite))
            {
                // A null source throws here.
                var from = source.GetType().GetProperty(to.Name);
                if (from == null || !from.CanRead) continue;
                // Nullable wrappers are removed so that int? and int count as the same type.
                Type fromType = Nullable.GetUnderlyingType(from.PropertyType) ?? from.PropertyType;
                Type toType = Nullable.GetUnderlyingType(to.PropertyType) ?? to.PropertyType;
                // Types must match exactly, with no conversion: an int source is not copied into a
                // long target.
                if (fromType != toType || !(toType.IsValueType || toType == typeof(string) || toType == typeof(byte[]))) continue;
                var value = from.GetValue(source);
                // A null from an int? source is not written into an int target, which stays 0.
                // Into an int? or a string target, the null is written.
                if (value != null || !to.PropertyType.IsValueType || Nullable.GetUnderlyingType(to.PropertyType) != null)
                    to.SetValue(target, value);
            }
            return target;
        }
    }
}
