/*
 * One line of a detailed revenue report: sale date, invoice and booking codes, service group, code
 * and name, rate name, quantity, price, amount, channel and cashier.
 */
namespace WebsiteProject.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class rpt_rev_detail_Result
    {
        public Nullable<System.DateTime> SaleDate { get; set; }
        public string InvoiceCode { get; set; }
        public string BookingCode { get; set; }
        public string ServiceSubGroupName { get; set; }
        public string ServiceCode { get; set; }
        public string ServiceName { get; set; }
        public string RateName { get; set; }
        public Nullable<int> Quantity { get; set; }
        public Nullable<decimal> Price { get; set; }
        /// <summary>
        /// Amount is carried as given; this class does not compute it from Quantity and Price.
        /// </summary>
        public Nullable<decimal> Amount { get; set; }
        public string Channel { get; set; }
        public string Cashier { get; set; }
        public string CashierName { get; set; }
    }
}
