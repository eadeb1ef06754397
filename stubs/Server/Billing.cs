// Server stand-in, billing area: postpaid and hybrid bills and invoices, e-bill subscription, bill
// e-mails, the bill payment methods, and the billing services that take money: the payment-gateway
// pages (card, e-wallet, bank) and NAPAS card top-up / bill payment. Those take no money here: an
// order started there stays unpaid ("PROCESSING") whenever the app polls its status.
using System.Globalization;
using static State;

static class Billing
{
    public static void Map()
    {
        Api.Post("profile/postpaid/get-info", r =>
        {
            var s = Billed(r.Need());
            return new { Status = true, s.AccountNumber, AmountInvoice = s.Invoices.FirstOrDefault()?.Amount ?? 0, AmountOver = s.Invoices.Sum(i => i.Amount - i.Paid) };
        });
        Api.Get("profile/postpaid/payment-method", r => D.BillPaymentMethods.Select(m => new { Status = true, MethodCode = m.Code, MethodName = m.Name }).ToList());
        Api.Post("invoices/last-3", r =>
        {
            var s = r.Need();
            var list = s.IsPrepaid ? new List<object>() : s.Invoices.Take(3).Select(i => Summary(s, i)).ToList();
            return new
            {
                Status = true, Message = "", responseStatus = "1", RptInvoiceSummarys = list,
                responseMessage = list.Count == 0 ? (s.Language == 1 ? "No payment information found" : "Không tìm thấy thông tin thanh toán") : null
            };
        });
        Api.Post("postpaid/billhistory", r =>
        {
            var s = D.Subscribers.FirstOrDefault(x => x.AccountNumber != null && x.AccountNumber == r.S("billAccountNo"));
            var invoice = s?.Invoices.FirstOrDefault(i => i.Number == r.S("invoiceNo"));
            if (invoice == null) return new { status = "0", message = "This invoice was not found." };
            var (charge, vat) = Split(invoice.Amount);
            var (start, end) = Period(invoice);
            return new
            {
                status = "1", message = "",
                postPaidPaymentHistory = new
                {
                    id = s.Invoices.IndexOf(invoice) + 1, invoice = invoice.Number, name = s.Name,
                    billPeriod = $"{Day(start)} - {Day(end)}", issuedDate = Day(end.AddDays(1)), totalAmoutDuedate = Day(end.AddDays(16)),
                    monthly_fee = Money(charge), call_charges = Money(0), domestic_call_charges = Money(0), vat = Money(vat),
                    total_current_bill_charge_before_tax = Money(charge), total_current_bill_charge_after_tax = Money(invoice.Amount),
                    brought_forward_charges = Money(0), adjustment = Money(0), promotion = Money(0), depositAmount = Money(0),
                    total_amount_due = Money(invoice.Amount - invoice.Paid),
                    createTimestamp = new DateTimeOffset(end.AddDays(1)).ToUnixTimeMilliseconds(), lastModifiedTime = new DateTimeOffset(end.AddDays(1)).ToUnixTimeMilliseconds()
                }
            };
        });
        Api.Post("postpaid/billhistorymail", r =>
        {
            var s = r.Need();
            if (s.Invoices.All(i => i.Number != r.S("invoiceNo"))) return new { status = "0" };
            Console.WriteLine($"[mail] to {r.S("eMail") ?? s.Email}: your invoice {r.S("invoiceNo")} (PDF)");
            return new { status = "1" };
        });
        Api.Post("email/resend-invoice", r =>
        {
            var s = Billed(r.Need());
            var to = r.S("email") ?? s.Email ?? throw new Fail("There is no e-mail address for your bills.");
            Console.WriteLine($"[mail] to {to}: your invoice of {r.S("date") ?? Day(DateTime.Today)}");
            return new { Status = true, Message = $"Your invoice was sent to {to}." };
        });
        Api.Post("hybrid/subscription", r =>
        {
            var s = Billed(r.Need());
            if (s.Email == null) throw new Fail("Add an e-mail address for your bills first.");
            s.Ebill = r.N("isSubscribe") == 1;
            return new { Status = true, Message = s.Ebill ? $"Your bills will be sent to {s.Email}." : "You will no longer get your bills by e-mail." };
        });
        Api.Post("hybrid/bills", r =>
        {
            var s = Billed(r.Need());
            return new
            {
                Status = true, Message = "", BillingName = s.Name,
                BillingList = s.Invoices.Select((i, n) =>
                {
                    var (charge, vat) = Split(i.Amount);
                    var (start, end) = Period(i);
                    return new
                    {
                        Id = i.Number, InvoiceDate = start.ToString("MM/yyyy", CultureInfo.InvariantCulture),
                        InvoiceStatus = i.Paid >= i.Amount ? "Paid" : i.Paid > 0 ? "Partially paid" : "Unpaid",
                        AmountPaid = Money(i.Paid), OutstandingAmount = Money(i.Amount - i.Paid), CurrentDue = Money(i.Amount - i.Paid),
                        PreviousDue = Money(s.Invoices.Skip(n + 1).Sum(x => x.Amount - x.Paid)), DueDate = Day(end.AddDays(16)),
                        UsageList = new[]
                        {
                            new { Date = Day(end), Amount = Money(charge), Type = "Charges" },
                            new { Date = Day(end), Amount = Money(vat), Type = "VAT" }
                        }
                    };
                }).ToList()
            };
        });

        // The payment gateway's web pages (opened in a WebView): the payment is not carried out.
        Api.Get("payment-gateway/*", r =>
        {
            var s = Find(r.S("MSISDN")) ?? throw new Fail("The number is not valid.");
            var id = r.S("TRANSIDMERCHANT") ?? "PG" + NextId++;
            Orders[id] = new Order { Id = id, Msisdn = s.Msisdn, Kind = r.Rest, Amount = r.N("AMOUNTPAID", "AMOUNT") };
            return Api.Page("Payment", $"Order {id}: {r.S("PRODUCTNAME") ?? r.Rest + " bill"} for {s.Msisdn}, {Money(Orders[id].Amount)}.",
                $"Method {r.S("PAYMENTMETHODCODE")}: card and e-wallet payments are not carried out by this server; the order stays unpaid.");
        });
        Api.Get("napas/trx/initpayment", r =>
        {
            var s = Find(r.S("MSISDN"));
            if (s == null) return new { statusCode = 420, message = "The number is not valid." };
            var amount = r.N("AMOUNT");
            if (amount <= 0) return new { statusCode = 405, message = "Please enter an amount." };
            var id = "NP" + NextId++;
            Orders[id] = new Order { Id = id, Msisdn = s.Msisdn, Kind = r.S("trxType"), Amount = amount };
            return new { statusCode = 200, message = "", orderId = id, transecId = id };
        });
        Api.Get("napas/pg/executepayment", r =>
        {
            var order = Orders.GetValueOrDefault(r.S("orderId") ?? "");
            return order == null ? Api.Page("NAPAS", "This order was not found.")
                : Api.Page("NAPAS", $"Order {order.Id}: {(order.Kind == "E_TOPUP" ? "top-up" : "bill payment")} of {Money(order.Amount)} for {order.Msisdn}.",
                    "Card payments are not carried out by this server: the order stays unpaid.");
        });
        Api.Get("napas/trx/paymentstatus/*", r =>
        {
            var order = Orders.GetValueOrDefault(r.Rest.Split('/')[0]);
            return new { statusCode = 200, orderId = order?.Id, status = order?.Status ?? "NOT_FOUND", message = order == null ? "Order not found." : "The payment has not been made." };
        });
    }

    static Subscriber Billed(Subscriber s) => s.IsPrepaid ? throw new Fail("Bills are for postpaid and hybrid numbers.") : s;

    /// <summary>The legacy `InvoiceSummary` of one invoice.</summary>
    static object Summary(Subscriber s, Invoice i)
    {
        var (charge, vat) = Split(i.Amount);
        var (start, end) = Period(i);
        var older = s.Invoices.SkipWhile(x => x != i).Skip(1).FirstOrDefault();
        return new
        {
            Id = (long)s.Invoices.IndexOf(i) + 1, InvoiceDate = new DateTimeOffset(end.AddDays(1)).ToUnixTimeMilliseconds(),
            MSISDN = s.Msisdn, InvoiceNumber = i.Number, s.AccountNumber, CustomerType = s.Type, CreditLimit = Money(s.CreditLimit),
            CallingPlan = s.CallPlan, AccountName = s.Name, StartPeriod = Day(start), EndPeriod = Day(end), InvoiceDueDate = Day(end.AddDays(16)),
            LastMonthBill = Money(older?.Amount ?? 0), PaymentReceived = Money(i.Paid), OutstandingBilling = Money(i.Amount - i.Paid),
            BalanceBroughtForward = Money(0), ThisMonthBill = Money(i.Amount), TotalDue = Money(i.Amount - i.Paid),
            MonthlyFee = Money(charge), TotalCharge = Money(charge), TotalVat = Money(vat), Vat = Money(vat), TotalBilling = Money(i.Amount)
        };
    }

    static (long Charge, long Vat) Split(long amount) => (amount * 10 / 11, amount - amount * 10 / 11);

    static (DateTime Start, DateTime End) Period(Invoice i)
    {
        var start = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-i.MonthsAgo);
        return (start, start.AddMonths(1).AddDays(-1));
    }
}
