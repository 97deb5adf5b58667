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
}

namespace WebsiteProject.Controllers
{
    public static class ExtensionMethods
    {
        public static ExpandoObject ToExpando(this object obj)
        {
            IDictionary<String, object> expando = new ExpandoObject();

            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
            {
                var value = property.GetValue(obj);


                expando.Add(property.Name, value == null || new[] { typeof(Enum), typeof(string),typeof(char),typeof(Guid), typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double), typeof(decimal), typeof(sbyte), typeof(ushort), typeof(uint), typeof(ulong), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan) }.Any(oo => oo.IsInstanceOfType(value)) ? value : value.ToExpando());
            }

            return (ExpandoObject)expando;
        }
    }
}
