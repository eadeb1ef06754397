// Server stand-in, account area: OTP and login (number, e-mail, social, device), profile and home
// summary, balance top-up by voucher, airtime transfer, histories, language, e-mail/password/social
// links, profile picture, share quota, call/SMS usage. Shapes follow the app's legacy models
// (`User`, `UserProfile`, `RevampModel`, `AuthResponse`, `TransactionModel`, ...).
using System.Globalization;
using static State;

static class Account
{
    public static void Map()
    {
        Api.Post("login/otp-request", r =>
        {
            var s = Find(r.S("msisdn")) ?? throw new Fail($"The number {r.S("msisdn")} is not a subscriber of our network.");
            var otp = Random6();
            Otps[s.Msisdn] = (otp, DateTime.Now.AddMinutes(5));
            Console.WriteLine($"[sms] to {s.Msisdn}: {otp} is your one-time password. It is valid for 5 minutes.");
            return new { Status = true, Message = $"Your authentication code is {otp}. It is valid for 5 minutes.", Otp = otp };
        });
        Api.Post("login/login-with-otp", r =>
        {
            var s = Find(r.S("msisdn")) ?? throw new Fail($"The number {r.S("msisdn")} is not a subscriber of our network.");
            if (!Otps.TryGetValue(s.Msisdn, out var otp) || otp.Code != r.S("otp_code", "otp") || otp.Until < DateTime.Now)
                throw new Fail("The OTP code is wrong or has expired.");
            Otps.Remove(s.Msisdn);
            return User(r, s);
        });
        Api.Post("login/login-with-email", r =>
        {
            var email = r.S("email");
            var s = D.Subscribers.FirstOrDefault(x => x.Email != null && x.Password != null
                && string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase) && x.Password == r.S("password"));
            return s == null ? throw new Fail("Wrong e-mail or password.") : User(r, s);
        });
        Api.Post("login/login-with-social", r =>
        {
            var type = r.S("socialType")?.ToLowerInvariant();
            var ids = new[] { r.S("socialToken"), r.S("UserID") };
            var s = D.Subscribers.FirstOrDefault(x => type != null && x.Social.TryGetValue(type, out var id) && ids.Contains(id));
            return s == null ? throw new Fail($"This {type} account is not linked to a number. Log in with your number first.") : User(r, s);
        });
        // Network log-in: the network knows a device once a number has logged in on it.
        Api.Post("login/auto-login", r =>
        {
            var device = r.S("deviceID");
            var s = D.Subscribers.FirstOrDefault(x => device != null && x.Devices.Contains(device)
                && (r.S("msisdn") == null || x.Msisdn == Number(r.S("msisdn"))));
            return s == null ? throw new Fail("Automatic log-in works only on our mobile network.") : User(r, s);
        });
        Api.Get("generateTokenBasedOnIp", r =>
        {
            var token = Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(8));
            IpTokens[Ip(r)] = token;
            return new { successful = "true", code = "0", message = "SUCCESS", random_token = token, ipAddress = Ip(r), status = "1" };
        });
        Api.Get("auto-login", r =>
        {
            var known = IpTokens.TryGetValue(Ip(r), out var token) && r.C.Request.Headers.Any(h =>
                h.Value.ToString().Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(token))));
            var s = known && IpLogins.TryGetValue(Ip(r), out var msisdn) ? Find(msisdn) : null;
            return new { successful = s != null ? "true" : "false", code = s != null ? "0" : "1", message = s != null ? "SUCCESS" : "FAILED", msisdn = s?.Msisdn, ipAddress = Ip(r) };
        });
        Api.Get("autologinwithip", r =>
            IpLogins.TryGetValue(Ip(r), out var msisdn) ? User(r, Find(msisdn)) : throw new Fail("Automatic log-in works only on our mobile network."));
        Api.Post("login/logout", r =>
        {
            r.Need();
            Keys.Remove(r.S("secretKey") ?? "");
            Tokens.Remove(r.Bearer ?? "");
            return new { Status = true, Message = "You have logged out." };
        });
        Api.Post("current-version", r =>
        {
            var current = Version(r.S("currentVersion"));
            var update = current == null || current >= Version(D.Config.LatestVersion) ? 0 : current >= Version(D.Config.MinimumVersion) ? 1 : 2;
            return new
            {
                Status = true,
                Message = update == 0 ? "Your app is up to date." : $"Version {D.Config.LatestVersion} of the app is available.",
                Link = D.Config.UpdateLink,
                UpdateType = update
            };
        });
        Api.Post("push-notification/device-id", RegisterDevice);
        Api.Post("push-notification/device-id-dummy", RegisterDevice);

        Api.Post("profile/profile", r => Profile(r, r.Need()));
        Api.Post("homescreen/profile", r => Home(r, r.Need()));
        Api.Post("credit/remaining", r =>
        {
            var s = r.Need();
            var previous = s.Invoices.Sum(i => i.Amount - i.Paid);
            return new
            {
                Status = true, Message = "",
                PaymentDueDate = Day(DueDate()), CurrBill = s.Unbilled, PrevBill = previous,
                TotalCreditLimit = s.CreditLimit, RemainingCreditLimit = Math.Max(0, s.CreditLimit - s.Unbilled - previous)
            };
        });
        Api.Post("profile/reload", r => Reload(r.Need(), r.Need(), r.S("vouchercode")));
        Api.Post("profile/reloadanother", r =>
            Reload(r.Need(), Find(r.S("msisdn")) ?? throw new Fail($"The number {r.S("msisdn")} is not a subscriber of our network."), r.S("vouchercode")));
        Api.Post("profile/package-purchase-today", r => History(r.Need().Purchases.Where(t => t.Date.Date == DateTime.Today)));
        Api.Post("profile/package-purchase-history", r => History(r.Need().Purchases));
        Api.Post("profile/voucher-topup-history", r => History(r.Need().Topups));
        Api.Post("profile/transfer-pulsa-history", r => r.Need().Transfers.OrderByDescending(t => t.Date)
            .Select(t => new { dateReg = Stamp(t.Date), msisdnTarget = t.Target, amount = t.Price.ToString() }).ToList());
        Api.Get("product/transfer-pulsa/info", r => new { Info = D.Config.TransferInfo });
        Api.Post("product/transfer-pulsa", r =>
        {
            var s = r.Need();
            var target = Find(r.S("targetmsisdn")) ?? throw new Fail($"The number {r.S("targetmsisdn")} is not a subscriber of our network.");
            var amount = r.N("amount");
            if (target == s) throw new Fail("You cannot send balance to your own number.");
            if (amount < 10000 || amount > 200000) throw new Fail("You can send between 10,000 and 200,000 VND.");
            if (s.Balance < amount + D.Config.TransferFee) throw new Fail("Your balance is not sufficient.");
            s.Balance -= amount + D.Config.TransferFee;
            target.Balance += amount;
            s.Transfers.Add(new Txn { Target = target.Msisdn, Price = amount, Date = DateTime.Now });
            Notify(target, "Balance received", $"{s.Msisdn} sent you {Money(amount)}.");
            return new { Status = true, Message = $"You sent {Money(amount)} to {target.Msisdn}. Your balance is now {Money(s.Balance)}." };
        });
        Api.Post("setting/change-language", r =>
        {
            var s = r.Need();
            s.Language = (int)r.N("language");
            return new { Status = true, Message = s.Language == 1 ? "Language changed to English." : "Đã đổi ngôn ngữ sang tiếng Việt." };
        });
        Api.Post("email/change", r =>
        {
            var s = r.Need();
            s.Email = Email(r.S("email"));
            return new { Status = true, Message = $"Your bills will be sent to {s.Email}." };
        });

        Api.Post("profile/social-check", r =>
        {
            var s = r.Need();
            object Link(string type) => new { name = s.Social.GetValueOrDefault(type), id = s.Social.GetValueOrDefault(type), status = s.Social.ContainsKey(type), isSecured = false };
            return new
            {
                Status = true, Message = "",
                email = new { name = s.Email, id = s.Email, status = s.Email != null, isSecured = s.Password != null },
                facebook = Link("facebook"), google = Link("google"), twitter = Link("twitter")
            };
        });
        Api.Post("profile/update-user-profile", r =>
        {
            var s = r.Need();
            s.ProfileName = r.S("profileName") ?? throw new Fail("Please enter your name.");
            s.Hobby = r.S("listHobby") ?? s.Hobby;
            return new { Status = true, Message = "Your profile has been updated." };
        });
        Api.Post("profile/add-email", r => SendVerification(r.Need(), Email(r.S("email"))));
        Api.Post("profile/resend-verification-email", r => SendVerification(r.Need(), Email(r.S("email") ?? r.Need().PendingEmail)));
        Api.Post("profile/add-email-verify", r =>
        {
            var s = r.Need();
            if (s.VerifyToken == null || s.VerifyToken != r.S("token")) throw new Fail("The verification link is not valid.");
            (s.Email, s.PendingEmail, s.VerifyToken) = (s.PendingEmail, null, null);
            return new { Status = true, Message = $"{s.Email} is verified." };
        });
        Api.Post("profile/set-email-password", r =>
        {
            var s = r.Need();
            if (s.Email == null) throw new Fail("Add and verify an e-mail address first.");
            s.Password = Password(r.S("password"));
            return new { Status = true, Message = "You can now log in with your e-mail and password." };
        });
        Api.Post("profile/change-password", r =>
        {
            var s = r.Need();
            if (r.S("changetype") == "1" ? s.Password == null || s.Password != r.S("old") : s.ResetToken == null || s.ResetToken != r.S("token"))
                throw new Fail(r.S("changetype") == "1" ? "Your current password is wrong." : "The reset link is not valid.");
            (s.Password, s.ResetToken) = (Password(r.S("new")), null);
            return new { Status = true, Message = "Your password has been changed." };
        });
        Api.Post("profile/forgot-password", r =>
        {
            var s = r.Need();
            if (s.Email == null) throw new Fail("There is no e-mail address on this number.");
            s.ResetToken = Random6();
            Console.WriteLine($"[mail] to {s.Email}: reset your password with the link {r.Base}email/forgotpassword?token={s.ResetToken}");
            return new { Status = true, Message = $"We sent a link to reset your password to {s.Email}." };
        });
        Api.Post("profile/add-social", r =>
        {
            var s = r.Need();
            var type = r.S("socialType")?.ToLowerInvariant() ?? throw new Fail("Unknown account type.");
            var id = r.S("UserID", "socialToken") ?? throw new Fail("The sign-in was not completed.");
            if (D.Subscribers.Any(x => x != s && x.Social.GetValueOrDefault(type) == id)) throw new Fail($"This {type} account is linked to another number.");
            s.Social[type] = id;
            return new { Status = true, Message = $"Your {type} account is now linked." };
        });
        Api.Post("profile/remove-email-social", r =>
        {
            var s = r.Need();
            var type = r.S("socialType")?.ToLowerInvariant();
            if (type == "email") (s.Email, s.Password) = (null, null);
            else if (type == null || !s.Social.Remove(type)) throw new Fail($"No {type} account is linked.");
            return new { Status = true, Message = $"Your {type} login has been removed." };
        });
        Api.Post("profile/picture", r =>
        {
            var s = r.Need();
            try { s.Picture = Convert.FromBase64String(r.S("pictureBase64") ?? ""); } catch (FormatException) { s.Picture = null; }
            if (s.Picture == null || s.Picture.Length == 0) throw new Fail("The picture could not be read.");
            // Both `Status` (the envelope) and `status` (UploadPhotoProfileResponse's own) are read.
            return new Dictionary<string, object> { ["Status"] = true, ["status"] = true, ["Message"] = "Your picture has been updated.", ["profilePicture"] = Picture(r, s) };
        });
        Api.Post("profile/remove-picture", r =>
        {
            r.Need().Picture = null;
            return new { Status = true, Message = "Your picture has been removed." };
        });
        Api.Get("profile-picture/*", r => Find(r.Rest.Split('.')[0])?.Picture ?? throw new Fail("No picture.", 404));
        Api.Post("mic/micupdate", r =>
        {
            var s = r.Need();
            return new
            {
                Status = true, Message = "",
                micstatus = s.MicComplete ? "1" : "0", micurl = $"{r.Base}web/mic?msisdn={s.Msisdn}",
                cPhone = D.Config.CallCentre, cEmail = D.Config.CareEmail, cEmailSubject = D.Config.CareEmailSubject, ChatURL = $"{r.Base}web/chat"
            };
        });

        // The call/SMS usage history: the bearer token, base64-encoded, is the path's first part.
        Api.Get("subscriber/usagehistory/*", r =>
        {
            var token = r.Rest.Contains('/') ? r.Rest[..r.Rest.LastIndexOf('/')] : r.Rest;
            string decoded;
            try { decoded = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(token)); } catch (FormatException) { decoded = ""; }
            var s = Tokens.GetValueOrDefault(decoded) ?? throw new Fail("Your session has expired. Please log in again.", 401);
            var calls = s.Calls.OrderByDescending(u => u.Date).Select(u => new
            {
                startTimeAsString = Stamp(u.Date), calledNumber = u.Number, duration = $"{u.Minutes}:00", charge = Money(u.Charge), serialText = 0
            }).ToList();
            var sms = s.Sms.OrderByDescending(u => u.Date).Select(u => new
            {
                timeStampAsString = Stamp(u.Date), destinationNumber = u.Number, charge = Money(u.Charge), smsSerialText = 0
            }).ToList();
            return new object[]
            {
                new { CallRecord = calls, CallRecordMsg = calls.Count == 0 ? "No calls in the last 30 days." : "" },
                new { SmsRecord = sms, SmsRecordMsg = sms.Count == 0 ? "No SMS in the last 30 days." : "" }
            };
        });

        // Share quota (ShareQuotaService): up to 3 numbers take a part of a shareable data package.
        Api.Post("share-quota/get-childs", r =>
        {
            var s = r.Need();
            return new { Status = true, Message = "", Childs = s.ShareMembers.Select(m => m.Msisdn).ToList() };
        });
        Api.Post("share-quota/update-child", r =>
        {
            var s = r.Need();
            var child = Find(r.S("childMsisdn")) ?? throw new Fail($"{r.S("childMsisdn")} is not a number of our network.");
            var member = s.ShareMembers.FirstOrDefault(m => m.Msisdn == child.Msisdn);
            if (r.S("action") is "Remove" or "1")
            {
                if (member == null) throw new Fail($"{child.Msisdn} is not sharing your quota.");
                s.ShareMembers.Remove(member);
                child.Packages.RemoveAll(p => p.SharedBy == s.Msisdn);
                Notify(child, "Shared quota stopped", $"{s.Msisdn} stopped sharing internet quota with you.");
                return new { Status = true, Message = $"{child.Msisdn} no longer shares your quota.", Childs = s.ShareMembers.Select(m => m.Msisdn).ToList() };
            }
            var mb = r.S("quotaCode") == "1024" ? 1024 : 512;
            var source = s.Packages.Where(p => p.Group == "DATA" && p.SharedBy == null && !p.Stopped && p.Expiry >= DateTime.Today
                && Product(p.ProductId)?.Shareable == true && p.Remaining >= mb).OrderByDescending(p => p.Remaining).FirstOrDefault();
            if (child == s) throw new Fail("You cannot share quota with your own number.");
            if (member != null) throw new Fail($"{child.Msisdn} already shares your quota.");
            if (s.ShareMembers.Count >= 3) throw new Fail("You can share your quota with 3 numbers at most.");
            if (source == null) throw new Fail($"You need a shareable internet package with at least {mb}MB left.");
            source.Remaining -= mb;
            s.ShareMembers.Add(new Member { Msisdn = child.Msisdn, QuotaMb = mb });
            child.Packages.Add(new Package { ProductId = source.ProductId, Name = "Shared by " + s.Msisdn, Group = "DATA", Quota = mb, Remaining = mb, Expiry = source.Expiry, SharedBy = s.Msisdn });
            Notify(child, "Internet quota shared with you", $"{s.Msisdn} shared {mb}MB of internet with you until {Day(source.Expiry)}.");
            return new { Status = true, Message = $"You shared {mb}MB with {child.Msisdn}.", Childs = s.ShareMembers.Select(m => m.Msisdn).ToList() };
        });

        // A friend can be invited when the number is a phone number that is not a subscriber yet.
        Api.Post("friend/validatenumbers", r => new
        {
            Status = true, successful = true, code = "0", message = "",
            ValidationResults = r.List("numbers").Select(n => new { Msisdn = n, Valid = Find(n) == null && n.Length >= 9 && n.All(char.IsDigit) ? 1 : 0 }).ToList()
        });
        Api.Post("friend/invite", r =>
        {
            var s = r.Need();
            var numbers = r.List("numbers").Where(n => Find(n) == null).ToList();
            numbers.ForEach(n => Console.WriteLine($"[sms] to {n}: {s.Name} ({s.Msisdn}) invites you to join our network."));
            return new { Status = true, successful = true, code = "0", message = $"{numbers.Count} invitation(s) sent." };
        });
    }

    /// <summary>The legacy `User` answer of every login, with a new token and secret key.</summary>
    static object User(Req r, Subscriber s)
    {
        var (token, key) = Login(s, r.S("deviceID"));
        IpLogins[Ip(r)] = s.Msisdn;
        return new
        {
            Status = true, Message = $"Welcome, {s.ProfileName ?? s.Name}.",
            Msisdn = s.Msisdn, SecretKey = key, token, SubscriberType = s.Type, Language = s.Language, CallPlan = s.CallPlan,
            Balance = Money(s.Balance), CreditLimit = Money(s.CreditLimit), Profile = Profile(r, s)
        };
    }

    static object RegisterDevice(Req r)
    {
        var s = r.Need();
        var token = r.S("firebaseToken", "fb_token");
        if (token != null && !s.DeviceTokens.Contains(token))
        {
            s.DeviceTokens.Add(token);
            Console.WriteLine($"[push] device {token} of {s.Msisdn} registered");
        }
        return new { Status = true, Message = "Device registered." };
    }

    /// <summary>The legacy `UserProfile` (account page, widget, packages).</summary>
    public static object Profile(Req r, Subscriber s)
    {
        var active = Active(s);
        var promo = s.Promotions.Where(p => p.Expiry >= DateTime.Today).Sum(p => p.Value);
        return new
        {
            Status = true, Message = "",
            ProfileName = s.ProfileName ?? s.Name, ProfilePicture = Picture(r, s), ProfileHobby = s.Hobby,
            Balance = Money(s.Balance), BalanceOnAndOffNet = Money(promo),
            CreditLimit = Money(Math.Max(0, s.CreditLimit - s.Unbilled)), CreditLimitHybrid = Money(Math.Max(0, s.CreditLimit - s.Unbilled)),
            unbilledAmount = Money(s.Unbilled), DueDate = s.IsPrepaid ? null : Day(DueDate()), Validity = Day(s.ValidUntil),
            FirstLogin = s.FirstLogin is { } first ? Stamp(first) : "", LastLogin = s.LastLogin is { } last ? Stamp(last) : "",
            Email = s.Email, EmailHybrid = s.Type == "Hybrid" ? s.Email : null, DukcapilName = s.DukcapilName, DukcapilUrl = $"{r.Base}web/registration?msisdn={s.Msisdn}",
            SubscriberType = s.Type, CallPlan = s.CallPlan, StatusSubscription = s.Ebill, SelviRio = s.Points.ToString(),
            Segmentation = new { SegmentationName = s.Segment?.Title ?? "-", Title = s.Segment?.Title ?? "-", Description = s.Segment?.Description ?? "" },
            PackageList = active.Where(p => p.Group is "DATA" or "VOICE" or "SMS").Select(p => new
            {
                p.ProductId, GroupId = p.Group.ToLowerInvariant(), p.Name, Category = p.Group, IsShareQuota = p.SharedBy != null,
                IsRenewable = !p.Stopped && Product(p.ProductId)?.Renewable == true, IsProductBuy = p.SharedBy == null,
                Detail = new[] { new { expOn = Day(p.Expiry), Value = Amount(p.Group, p.Remaining), consumedAmount = Amount(p.Group, p.Quota - p.Remaining), remainingAmount = Amount(p.Group, p.Remaining) } }
            }).ToList(),
            PackageProductList = active.Where(p => p.SharedBy == null).GroupBy(p => p.ProductId).Select(g =>
            {
                var item = Product(g.Key);
                return new
                {
                    ProductId = g.Key, g.First().Name, GroupIds = string.Join(",", g.Select(p => p.Group).Where(x => x != "SERVICE")),
                    Validity = Day(g.Max(p => p.Expiry)), IsStoppable = item?.Stoppable == true && !g.First().Stopped,
                    IsShareable = item?.Shareable == true, IsTransferable = item?.Transferable == true
                };
            }).ToList(),
            SumOfBonuses = new { Data = Amount("DATA", Sum(s, "DATA")), Voice = Sum(s, "VOICE").ToString(), SMS = Sum(s, "SMS").ToString() }
        };
    }

    /// <summary>The legacy `RevampModel`: the home page's account card.</summary>
    static object Home(Req r, Subscriber s)
    {
        var promos = s.Promotions.Where(p => p.Expiry >= DateTime.Today).ToList();
        return new
        {
            Status = true, Message = "",
            msisdn = s.Msisdn, subscriberName = s.Name, profileName = s.ProfileName ?? "-",
            creditBalance = s.IsPostpaid ? Money(s.Invoices.Sum(i => i.Amount - i.Paid)) : Money(s.Balance),
            activeUntil = s.IsPostpaid ? Day(DueDate()) : Day(s.ValidUntil), unbilledAmount = Money(s.Unbilled),
            sumOfInternet = Amount("DATA", Sum(s, "DATA")), sumOfVoice = Sum(s, "VOICE").ToString(), sumOfSms = Sum(s, "SMS").ToString(),
            ColorOfInternet = Color(s, "DATA"), ColorOfVoice = Color(s, "VOICE"), ColorOfSms = Color(s, "SMS"),
            stotalPoin = s.Points.ToString("N0", CultureInfo.InvariantCulture), ColorOfSelviRio = "green",
            labelButtton = Sum(s, "DATA") < 1024 ? "Buy internet" : null, colorButton = "#00a6a3", deeplinkButton = "https://links.operator.example/category?id=3",
            url = $"{r.Base}web/loyalty?msisdn={s.Msisdn}", storeList = $"{r.Base}web/stores",
            promotionBalance = new
            {
                totalValue = promos.Sum(p => p.Value), availableValue = promos.Sum(p => p.Value),
                balanceList = promos.Select(p => new
                {
                    type = p.Type, name = p.Name, totalValue = p.Value, availableValue = p.Value, expiryDateAsString = Day(p.Expiry),
                    validityPeriod = (p.Expiry - DateTime.Today).Days, displayNameEN = p.Name, displayNameVI = p.Name, unitName = "VND"
                }).ToList()
            }
        };
    }

    /// <summary>Tops up a prepaid (or hybrid) balance with a voucher code.</summary>
    static object Reload(Subscriber payer, Subscriber target, string code)
    {
        var voucher = D.Vouchers.FirstOrDefault(v => v.Code == (code ?? "").Replace(" ", "").Replace("-", ""))
            ?? throw new Fail("The voucher code is not valid.");
        if (voucher.Used) throw new Fail("This voucher has already been used.");
        if (target.IsPostpaid) throw new Fail("Vouchers top up prepaid balances only.");
        (voucher.Used, voucher.UsedBy) = (true, target.Msisdn);
        target.Balance += voucher.Amount;
        if (target.ValidUntil < DateTime.Today.AddDays(30)) target.ValidUntil = DateTime.Today.AddDays(30);
        payer.Topups.Add(new Txn { Name = target == payer ? "Voucher top-up" : "Voucher top-up for " + target.Msisdn, Price = voucher.Amount, Date = DateTime.Now });
        Notify(target, "Top-up successful", $"{Money(voucher.Amount)} was added to your balance.");
        return new { Status = true, Message = $"Top-up of {Money(voucher.Amount)} successful. The balance of {target.Msisdn} is now {Money(target.Balance)}." };
    }

    static object SendVerification(Subscriber s, string email)
    {
        (s.PendingEmail, s.VerifyToken) = (email, Random6());
        Console.WriteLine($"[mail] to {email}: verify your address with the link https://links.operator.example/email/verifyemail?token={s.VerifyToken}");
        return new { Status = true, Message = $"We sent a verification link to {email}." };
    }

    static List<object> History(IEnumerable<Txn> list) => list.OrderByDescending(t => t.Date).Select(t => (object)new
    {
        dateReg = Stamp(t.Date), productName = t.Name, productId = t.ProductId ?? "0", productPrice = Money(t.Price)
    }).ToList();

    public static List<Package> Active(Subscriber s) => s.Packages.Where(p => p.Expiry >= DateTime.Today).ToList();
    static long Sum(Subscriber s, string group) => Active(s).Where(p => p.Group == group).Sum(p => p.Remaining);

    static string Color(Subscriber s, string group)
    {
        var list = Active(s).Where(p => p.Group == group).ToList();
        var share = list.Sum(p => p.Quota) == 0 ? 0 : (double)list.Sum(p => p.Remaining) / list.Sum(p => p.Quota);
        return share > 0.5 ? "green" : share > 0.2 ? "yellow" : "red";
    }

    /// <summary>Data in MB or GB (the app cuts the last two characters as the unit); minutes and SMS as numbers.</summary>
    public static string Amount(string group, long value) => group != "DATA" ? value.ToString()
        : value >= 1024 ? (value / 1024.0).ToString("0.#", CultureInfo.InvariantCulture) + "GB" : value + "MB";

    static string Picture(Req r, Subscriber s) => s.Picture == null ? null : $"{r.Base}profile-picture/{s.Msisdn}.jpg";
    public static DateTime DueDate() => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15).AddMonths(1);
    static string Ip(Req r) => r.C.Connection.RemoteIpAddress?.ToString() ?? "";
    static Version Version(string text) => System.Version.TryParse((text ?? "").Contains('.') ? text : text + ".0", out var v) ? v : null;
    static string Email(string text) => text != null && System.Text.RegularExpressions.Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? text : throw new Fail("Please enter a valid e-mail address.");
    static string Password(string text) => text?.Length >= 6 ? text : throw new Fail("The password needs at least 6 characters.");
}
