// Server stand-in, care area: the notification inbox, contact details and store list, and the
// customer-care web chat (IPCC) at `csp-magent-client/WebchatServerlet`: one URL, the action is
// told by the request's fields (connect; iscalled 2 send, 3 receive, 4 disconnect, 5 survey;
// calistpye 6 leave a message), the JSON comes as `?inputParam=` and as the body. Each chat session
// keeps its conversation; the agent's replies are worked out from the message and the number's state.
// Also the few operator web pages the app opens (stores, chat, loyalty, MIC form, SIM registration).
using static State;

static class Care
{
    class Chat { public string Id, Number, Name, Agent, Service; public Queue<string> ToUser = new(); public List<string> Log = new(); public bool Closed; }
    static readonly Dictionary<string, Chat> Chats = new();
    static readonly List<string> Tickets = new();

    public static void Map()
    {
        Api.Post("notification/get", r => Inbox(r.Need()));
        Api.Post("notification/homepage", r =>
        {
            var s = r.Need();
            var notification = s.Notifications.OrderByDescending(n => n.Date).Select(n => new
            {
                id = n.Id, title = n.Title, message = n.Message, link = n.Link, category = "INFO", type = "INFO",
                isRead = n.Read ? "1" : "0", notificationAt = new DateTimeOffset(n.Date).ToUnixTimeMilliseconds()
            }).ToList();
            var types = new[] { new { id = "INFO", title = "Info" } };
            return new { status = true, message = "", data = new { notification, categories = new[] { new { id = "INFO", title = "Notifications", types } } } };
        });
        Api.Post("notification/read-update", r =>
        {
            var s = r.Need();
            var note = s.Notifications.FirstOrDefault(n => n.Id == r.N("id")) ?? throw new Fail("This notification was not found.");
            note.Read = true;
            return Inbox(s);
        });
        Api.Post("notification/delete", r =>
        {
            var s = r.Need();
            var ids = r.List("ids").Append(r.S("id")).Where(x => x != null).ToList();
            if (s.Notifications.RemoveAll(n => ids.Contains(n.Id.ToString())) == 0) throw new Fail("This notification was not found.");
            return new { Status = true, Message = "Notification deleted." };
        });
        // The inbox menu: every notification of a category (all of them are "INFO") marked read or deleted.
        Api.Post("notification/read/all", r =>
        {
            foreach (var n in r.Need().Notifications.Where(n => r.S("category") == "INFO")) n.Read = true;
            return new { Status = true, Message = "All notifications were marked read." };
        });
        Api.Post("notification/remove/all", r =>
        {
            r.Need().Notifications.RemoveAll(n => r.S("category") == "INFO");
            return new { Status = true, Message = "All notifications were deleted." };
        });
        Api.Get("customercare/storeList/STORE_LIST", r => Contact(r));
        Api.Get("customercare/contactus", r => Contact(r));
        Api.Get("sysconfig/contactus", r => Contact(r));
        Api.Post("profile/get-profile-picture", r =>
        {
            var s = r.Need();
            return new { Code = 0, chatURL = $"{r.Base}web/chat?msisdn={s.Msisdn}", profilePictureUrl = s.Picture == null ? null : $"{r.Base}profile-picture/{s.Msisdn}.jpg" };
        });
        Api.Post("csp-magent-client/WebchatServerlet", Ipcc);

        Api.Get("web/stores", r => Api.Page("Our stores", D.Stores.Select(x => $"{x.Name}: {x.Address} ({x.Hours})").ToArray()));
        Api.Get("web/chat", r => Api.Page("Chat with us", $"Call {D.Config.CallCentre} or write to {D.Config.CareEmail}; chat with an agent from the app's 3Care page."));
        Api.Get("web/loyalty", r =>
        {
            var s = Find(r.S("msisdn")) ?? throw new Fail("Unknown number.", 404);
            return Api.Page("Loyalty", $"{s.Name}: {s.Points:N0} points.", "Exchange points for packages at our stores.");
        });
        Api.Get("web/v2u", r => Api.Page("V2U", $"Welcome {Find(r.S("msisdn"))?.Name ?? "guest"}."));
        Api.Get("web/mic", r =>
        {
            var s = Find(r.S("msisdn")) ?? throw new Fail("Unknown number.", 404);
            return Api.Page("Subscriber information", s.MicComplete ? $"The information of {s.Msisdn} is complete." : $"Please bring an identity document for {s.Msisdn} to one of our stores.");
        });
        Api.Get("web/registration", r =>
        {
            var s = Find(r.S("msisdn")) ?? throw new Fail("Unknown number.", 404);
            return Api.Page("SIM registration", s.DukcapilName != null ? $"{s.Msisdn} is registered to {s.DukcapilName}." : $"{s.Msisdn} is not registered yet.");
        });
    }

    /// <summary>The legacy `NotificationResponse`, newest first.</summary>
    static object Inbox(Subscriber s) => new
    {
        Status = true, Message = "",
        Notifications = s.Notifications.OrderByDescending(n => n.Date).Select(n => new
        {
            n.Id, n.Title, n.Message, n.Link, Date = Day(n.Date), Time = n.Date.ToString("HH:mm"), IsRead = n.Read ? 1 : 0
        }).ToList()
    };

    /// <summary>The legacy `ContactUsDetail` (call centre, e-mail, store list, the "092" campaign card).</summary>
    static object Contact(Req r) => new
    {
        cPhone = D.Config.CallCentre, cEmail = D.Config.CareEmail, cEmailSubject = D.Config.CareEmailSubject,
        Contactus_email_addr = D.Config.CareEmail, Contactus_phoneno_en = D.Config.CallCentre, Contactus_phoneno_vi = D.Config.CallCentre,
        ChatURL = $"{r.Base}web/chat", storeList = $"{r.Base}web/stores", statusCode = 200, message = "",
        recommedationsList = new[]
        {
            new { id = "1", campaignIid = "092", campaignNameId = "092", campaignNameIdEn = "Just for you", campaignImageMain = "campaign_092.png", status = "1", type = "campaign" }
        }
    };

    static object Ipcc(Req r)
    {
        object Answer(string code, string desc, Chat chat = null, string message = "") =>
            new { resultCode = code, ResultDesc = desc, sessionId = chat?.Id, workno = chat?.Agent, receiveMessage = message };
        var called = r.S("iscalled");
        if (r.S("calistpye") == "6")
        {
            var ticket = $"T{Tickets.Count + 1001}";
            Tickets.Add($"{ticket} from {r.S("mailname", "phonename")} ({r.S("cpn")}, {r.S("email")}): {r.S("title")}: {r.S("mailcontent")}");
            Console.WriteLine($"[care] ticket {Tickets[^1]}");
            return Answer("0", $"Your message was received as ticket {ticket}. We will reply within 24 hours.");
        }
        if (called == null)
        {
            var name = r.S("extfield", "phonename") ?? "customer";
            var chat = new Chat { Id = Guid.NewGuid().ToString("N"), Number = r.S("cpn"), Name = name, Agent = "A" + (100 + Chats.Count % 5), Service = r.S("ectservicecode") == "10217" ? "question" : "complaint" };
            Chats[chat.Id] = chat;
            chat.ToUser.Enqueue($"Hello {name}, this is agent {chat.Agent}. How can I help you with your {chat.Service}?");
            return Answer("0", "Connected.", chat);
        }
        // The survey comes after the chat page has dropped its session id: then it is for the number's last chat.
        var session = Chats.GetValueOrDefault(r.S("uuisk") ?? "") ?? (called == "5" ? Chats.Values.LastOrDefault(c => c.Number == r.S("cpn")) : null);
        if (session == null) return Answer("1", "This chat session does not exist.");
        if (called == "5")
        {
            session.Log.Add($"survey: {r.S("mykpi")} {r.S("myremark")}");
            return Answer("0", "Thank you for your feedback.", session);
        }
        if (session.Closed) return Answer("2", "This chat session has ended.", session);
        switch (called)
        {
            case "2":
                var text = r.S("msg") ?? "";
                session.Log.Add("user: " + text);
                session.ToUser.Enqueue(Reply(session, text));
                return Answer("0", "", session);
            case "3":
                return Answer("0", "", session, session.ToUser.Count > 0 ? session.ToUser.Dequeue() : "");
            case "4":
                session.Closed = true;
                return Answer("0", "Chat ended.", session);
        }
        return Answer("1", "Unknown request.", session);
    }

    /// <summary>The agent's answer to a message, from the subscriber's state where the message asks about it.</summary>
    static string Reply(Chat chat, string text)
    {
        var s = Find(chat.Number);
        var t = text.ToLowerInvariant();
        string answer;
        if (s == null) answer = $"I could not find the number {chat.Number} in our network. Please check it.";
        else if (t.Contains("balance") || t.Contains("credit"))
            answer = s.IsPostpaid ? $"Your current usage is {Money(s.Unbilled)} of a {Money(s.CreditLimit)} credit limit." : $"Your main balance is {Money(s.Balance)}, valid until {Day(s.ValidUntil)}.";
        else if (t.Contains("package") || t.Contains("data") || t.Contains("internet"))
        {
            var active = Account.Active(s);
            answer = active.Count == 0 ? "You have no active package at the moment." : "Your packages: "
                + string.Join("; ", active.Select(p => $"{p.Name} ({Account.Amount(p.Group, p.Remaining)} left until {Day(p.Expiry)})")) + ".";
        }
        else if (t.Contains("bill") || t.Contains("invoice"))
            answer = s.IsPrepaid ? "Prepaid numbers have no bills." : $"Your outstanding bill is {Money(s.Invoices.Sum(i => i.Amount - i.Paid))}.";
        else if (t.Contains("bye") || t.Contains("thank")) answer = $"You're welcome, {chat.Name}. Have a nice day!";
        else answer = $"I have noted your {chat.Service}: \"{text}\". Is there anything else?";
        chat.Log.Add($"{chat.Agent}: {answer}");
        return answer;
    }
}
