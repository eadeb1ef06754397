// Server stand-in, catalogue area: categories and sections, banners, home feed, search,
// recommendations, product detail, wishlist and rating, purchase from balance (or on the bill),
// unsubscribe, sending a package, the shake promo, the welcome reward, campaign lists, short links.
// Products take the legacy `Product` shape (`ProductId`, `VendorList`, `PaymentList`, `PaymentMatrix`...).
using static State;

static class Catalogue
{
    const int PageSize = 10;

    public static void Map()
    {
        Api.Post("product/product-per-category", r =>
        {
            var category = D.Categories.FirstOrDefault(c => c.Id == r.N("categoryId"));
            return category == null || r.N("page") > 1 ? Feed(null, new List<Section>(), r.Who) : Feed(category.Banners, category.Subcategories, r.Who);
        });
        Api.Post("homescreen/home", r =>
        {
            var home = D.Categories.First(c => c.Id == 0);
            var page = Math.Max(1, r.N("p"));
            return Feed(page == 1 ? home.Banners : null, home.Subcategories.Skip((int)(page - 1) * 2).Take(2).ToList(), r.Who);
        });
        Api.Get("homescreen/home-banner-all", r =>
            Feed(r.N("page") <= 1 ? D.Categories.First(c => c.Id == 0).Banners : null, new List<Section>(), r.Who));
        Api.Get("product/banner-all-per-category", r => r.N("page") > 1 ? new List<object>()
            : (D.Categories.FirstOrDefault(c => c.Id == r.N("categoryId"))?.Banners ?? new List<string>()).Select(id => Json(Product(id), r.Who)).ToList());
        Api.Get("product/product-per-sub-category", BySection);
        Api.Get("product/product-per-subcategory-paginated", BySection);
        Api.Post("product/search", r => Search(r).Skip((int)(Math.Max(1, r.N("page")) - 1) * PageSize).Take(PageSize).Select(p => Json(p, r.Who)).ToList());
        Api.Post("product/search-autocomplete", r => Search(r).Take(5).Select(p => Json(p, r.Who)).ToList());
        Api.Post("recommended", r => Recommended(r, (int)Math.Max(1, r.N("page"))));
        Api.Post("recommended/all", r => Recommended(r, 0));
        Api.Post("product/product-detail", r =>
        {
            var item = Product(r.S("productId")) ?? throw new Fail("Product not found.");
            var s = r.Who;
            if (s != null && !s.Viewed.Contains(item.Id)) s.Viewed.Add(item.Id);
            return new { Status = true, Message = "", Product = Json(item, s) };
        });
        Api.Post("post-purchase/get", r =>
        {
            var section = D.Categories.SelectMany(c => c.Subcategories).FirstOrDefault(x => x.Id > 110 && x.Products.Contains(r.S("productId")));
            var owned = r.Who == null ? new List<string>() : Account.Active(r.Who).Select(p => p.ProductId).ToList();
            return (section?.Products ?? new List<string>()).Where(id => id != r.S("productId") && !owned.Contains(id))
                .Take(3).Select(id => Json(Product(id), r.Who)).ToList();
        });
        // "You may also like" on a product's page: the other products of its section.
        Api.Post("product-upsell", r =>
        {
            var item = Product(r.S("productId")) ?? throw new Fail("Product not found.");
            var section = D.Categories.Where(c => c.Id != 0).SelectMany(c => c.Subcategories).FirstOrDefault(x => x.Products.Contains(item.Id));
            return (section?.Products ?? new List<string>()).Where(id => id != item.Id).Take(3).Select(id => Json(Product(id), r.Who)).ToList();
        });
        Api.Post("product/get-deeplink", r =>
        {
            var key = (r.S("deeplink_url") ?? "").Split('?')[0].Trim('/').Split('/').Last();
            return new { Url = D.ShortLinks.GetValueOrDefault(key) };
        });
        Api.Post("product/is-wishlist", r =>
        {
            var has = r.Need().Wishlist.Contains(r.S("productId"));
            return new { Status = has, Message = has ? "In your wishlist." : "Not in your wishlist." };
        });
        Api.Post("product/set-wishlist", r =>
        {
            var s = r.Need();
            var item = Product(r.S("productId")) ?? throw new Fail("Product not found.");
            if (!s.Wishlist.Contains(item.Id)) s.Wishlist.Add(item.Id);
            return new { Status = true, Message = $"{item.Name} was added to your wishlist." };
        });
        Api.Post("product/remove-wishlist", r =>
        {
            var s = r.Need();
            if (!s.Wishlist.Remove(r.S("productId"))) throw new Fail("This product is not in your wishlist.");
            return new { Status = true, Message = "Removed from your wishlist." };
        });
        Api.Post("product/last-viewed", r =>
        {
            var s = r.Need();
            s.Viewed.Remove(r.S("productId"));
            s.Viewed.Insert(0, r.S("productId"));
            return new { Status = true, Message = "" };
        });
        Api.Post("product/give-rating", r =>
        {
            var item = Product(r.S("productId")) ?? throw new Fail("Product not found.");
            var stars = Math.Clamp(r.N("ratingScore"), 1, 5);
            item.Rating = (item.Rating * item.Ratings + stars) / ++item.Ratings;
            return new Dictionary<string, object> { ["Status"] = true, ["status"] = true, ["Message"] = "Thank you for your rating." };
        });
        Api.Post("product-performance/add", r => new { Status = Product(r.S("productId")) != null, Message = "" });
        Api.Post("product/vouchers", r => D.TopupProducts.Select(p => Json(p, r.Who)).ToList());
        Api.Get("get092Packages", r => new
        {
            Status = true, Message = "",
            dataList = D.Campaign092.Data.Select(id => Json(Product(id), r.Who)).ToList(),
            voiceList = D.Campaign092.Voice.Select(id => Json(Product(id), r.Who)).ToList(),
            comboList = D.Campaign092.Combo.Select(id => Json(Product(id), r.Who)).ToList()
        });

        Api.Post("purchase/purchase-product", r => Buy(r, r.Need(), r.S("productId"), r.S("vendorId"), r.S("planName"), r.S("paymentMethodCode")));
        Api.Post("recommended/redeem", r => Buy(r, r.Need(), r.S("productID", "productId"), r.S("vendorId"), r.S("planName"), r.S("paymentMethodCode")));
        Api.Post("purchase/purchase-unscbscribe", r =>
        {
            var s = r.Need();
            var packages = Account.Active(s).Where(p => p.ProductId == r.S("productId") && p.SharedBy == null && !p.Stopped).ToList();
            if (packages.Count == 0) throw new Fail("You have no active subscription to this package.");
            if (Product(packages[0].ProductId)?.Stoppable != true) throw new Fail("This package cannot be stopped.");
            packages.ForEach(p => p.Stopped = true);
            Notify(s, "Package stopped", $"{packages[0].Name} will not renew after {Day(packages[0].Expiry)}.");
            return new { Status = true, statuscode = "00000", Message = $"{packages[0].Name} will not renew after {Day(packages[0].Expiry)}." };
        });
        Api.Post("product/transfer-package", r =>
        {
            var s = r.Need();
            var item = Product(r.S("productId")) ?? throw new Fail("Product not found.");
            var target = Find(r.S("targetmsisdn")) ?? throw new Fail($"The number {r.S("targetmsisdn")} is not a subscriber of our network.");
            if (!item.Transferable) throw new Fail("This package cannot be sent to another number.");
            if (target == s) throw new Fail("Choose another number than your own.");
            Charge(s, item.Price);
            Grant(target, item, s.Msisdn);
            s.Purchases.Add(new Txn { ProductId = item.Id, Name = $"{item.Name} sent to {target.Msisdn}", Price = item.Price, Date = DateTime.Now });
            Notify(target, "You received a package", $"{s.Msisdn} sent you {item.Name}.");
            return new { Status = true, Message = $"{item.Name} was sent to {target.Msisdn}." };
        });

        Api.Post("shake/get-promo", r =>
        {
            var s = r.Need();
            var owned = Account.Active(s).Select(p => p.ProductId).ToList();
            var offers = D.ShakePromos.Where(id => !owned.Contains(id)).ToList();
            if (offers.Count == 0) return new { Status = false, Message = "No promo this time. Shake again tomorrow!" };
            s.ShakeOffer = offers[Random.Shared.Next(offers.Count)];
            return new { Status = true, Message = $"You won {Product(s.ShakeOffer).Name} for free!", Product = Json(Product(s.ShakeOffer), s) };
        });
        Api.Post("shake/redeem-promo", r =>
        {
            var s = r.Need();
            if (s.ShakeOffer == null || s.ShakeOffer != r.S("productId")) throw new Fail("This promo is not available any more.");
            var item = Product(s.ShakeOffer);
            Grant(s, item, null);
            s.Purchases.Add(new Txn { ProductId = item.Id, Name = item.Name + " (shake promo)", Date = DateTime.Now });
            s.ShakeOffer = null;
            return Redeemed(item);
        });
        Api.Post("shake/cancel-promo", r =>
        {
            var s = r.Need();
            s.ShakeOffer = null;
            if (r.S("productId") == D.WelcomeReward.ProductId && !s.RewardRedeemed) s.RewardRedeemed = true;
            return new { Status = true, Message = "The offer was declined." };
        });
        Api.Post("welcome-reward/get-reward", r =>
        {
            var s = r.Need();
            if (s.RewardRedeemed) throw new Fail("You have already taken your welcome reward.");
            return new
            {
                Status = true, Message = "", CampaignId = "welcome", D.WelcomeReward.Title, D.WelcomeReward.Description,
                Product = Json(Product(D.WelcomeReward.ProductId), s)
            };
        });
        Api.Post("welcome-reward/is-already-redeem", r => new { Status = r.Need().RewardRedeemed, Message = "", IsSms = false });
        Api.Post("welcome-reward/redeem", r =>
        {
            var s = r.Need();
            if (s.RewardRedeemed) throw new Fail("You have already taken your welcome reward.");
            if (r.S("productId") != D.WelcomeReward.ProductId) throw new Fail("This reward is not available.");
            var item = Product(D.WelcomeReward.ProductId);
            Grant(s, item, null);
            s.RewardRedeemed = true;
            s.Purchases.Add(new Txn { ProductId = item.Id, Name = item.Name + " (welcome reward)", Date = DateTime.Now });
            return Redeemed(item);
        });
        Api.Post("selvirio/hax-url", r => new { endpoint = $"{r.Base}web/loyalty?msisdn={r.Need().Msisdn}" });
        Api.Post("selvirio/get-url", r => new { Status = true, Message = "", Endpoint = $"{r.Base}web/loyalty?msisdn={r.Need().Msisdn}" });
        Api.Post("selvirio/getpoin", r => new { totalPoin = r.Need().Points.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) });
        Api.Post("selvirio/V2U-url", r => new { endpoint = $"{r.Base}web/v2u?msisdn={r.Need().Msisdn}" });
    }

    /// <summary>A purchase (or paid redemption): from the main balance, or on the bill for postpaid and hybrid numbers.</summary>
    static object Buy(Req r, Subscriber s, string productId, string vendorId, string planName, string method)
    {
        var item = Product(productId) ?? throw new Fail("Product not found.");
        var plan = Plans(item).FirstOrDefault(p => p.Name == planName) ?? Plans(item)[0];
        object Answer(bool ok, string code, string message) => new
        {
            Status = ok, Message = message, statuscode = code, IsSms = false, IsDownload = false, isRedirectToLink = false, IsDdcUrl = false
        };
        if (vendorId != null && vendorId != item.Vendor) return Answer(false, "24", "This offer is not available from that vendor.");
        if (method != null && method != "00" && method != "11") return Answer(false, "31", "Pay for this product on the payment page.");
        if (string.IsNullOrEmpty(item.Group) && Account.Active(s).Any(p => p.ProductId == item.Id && !p.Stopped))
            return Answer(false, "21", $"You already subscribe to {item.Name}.");
        bool onBill;
        try { onBill = Charge(s, plan.Price); }
        catch (Fail fail) { return Answer(false, "32", fail.Message); }
        Grant(s, item, null);
        var label = item.Name + (Plans(item).Count > 1 ? $" ({plan.Name})" : "");
        s.Purchases.Add(new Txn { ProductId = item.Id, Name = label, Price = plan.Price, Date = DateTime.Now });
        var paid = onBill ? "It will be on your next bill." : $"Your balance is now {Money(s.Balance)}.";
        Notify(s, "Purchase successful", $"You bought {label} for {Money(plan.Price)}.");
        return Answer(true, "00000", $"You bought {label} for {Money(plan.Price)}. {paid}");
    }

    /// <summary>Takes a price off the main balance, or puts it on the bill within the credit limit.</summary>
    static bool Charge(Subscriber s, long price)
    {
        if (!s.IsPostpaid && s.Balance >= price)
        {
            s.Balance -= price;
            return false;
        }
        if (!s.IsPrepaid && s.Unbilled + s.Invoices.Sum(i => i.Amount - i.Paid) + price <= s.CreditLimit)
        {
            s.Unbilled += price;
            return true;
        }
        throw new Fail($"Your balance is not sufficient ({Money(s.IsPostpaid ? s.CreditLimit - s.Unbilled : s.Balance)} left, {Money(price)} needed).");
    }

    /// <summary>Adds a product's quotas (or the service itself) to a number, extending what it already has.</summary>
    static void Grant(Subscriber s, Item item, string from)
    {
        var groups = string.IsNullOrEmpty(item.Group) ? new[] { "SERVICE" } : item.Group.Split(',');
        foreach (var group in groups)
        {
            var quota = group == "VOICE" && item.VoiceQuota > 0 ? item.VoiceQuota : item.Quota;
            var package = Account.Active(s).FirstOrDefault(p => p.ProductId == item.Id && p.Group == group && p.SharedBy == null);
            if (package == null) s.Packages.Add(package = new Package { ProductId = item.Id, Name = item.Name, Group = group, Expiry = DateTime.Today });
            package.Quota += quota;
            package.Remaining += quota;
            package.Stopped = false;
            package.Expiry = (package.Expiry > DateTime.Today ? package.Expiry : DateTime.Today).AddDays(Math.Max(1, item.ValidityDays));
        }
        if (from != null) s.Purchases.Add(new Txn { ProductId = item.Id, Name = $"{item.Name} from {from}", Date = DateTime.Now });
    }

    static object Redeemed(Item item) => new
    {
        Status = true, Message = $"{item.Name} is now active on your number.", IsSms = false, IsDownload = false, isRedirectToLink = false
    };

    /// <summary>The legacy `ProductResponse`: banners and sections (`ProductCategory`) with their products.</summary>
    static object Feed(List<string> banners, List<Section> sections, Subscriber s) => new
    {
        Status = true, Message = "",
        BannerList = (banners ?? new List<string>()).Select(id => Json(Product(id), s)).ToList(),
        DetailList = sections.Select(x => new
        {
            Id = x.Id.ToString(), Id2 = D.Categories.First(c => c.Subcategories.Contains(x)).Id.ToString(), x.Name, x.IsCard,
            ProductList = Products(x, s).Take(PageSize).Select(id => Json(Product(id), s)).ToList()
        }).ToList()
    };

    static object BySection(Req r)
    {
        var section = D.Categories.SelectMany(c => c.Subcategories).FirstOrDefault(x => x.Id == r.N("subCategoryId"));
        return (section == null ? new List<string>() : Products(section, r.Who)).Skip((int)(Math.Max(1, r.N("page")) - 1) * PageSize).Take(PageSize)
            .Select(id => Json(Product(id), r.Who)).ToList();
    }

    static IEnumerable<Item> Search(Req r)
    {
        var words = (r.S("searchKey") ?? "").ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return words.Length == 0 ? Enumerable.Empty<Item>()
            : D.Products.Where(p => words.All(w => (p.Name + " " + p.Description).ToLowerInvariant().Contains(w)));
    }

    /// <summary>Recommendations the number doesn't have yet (`RecommendedForYouResponse`); page 0 = all.</summary>
    static object Recommended(Req r, int page)
    {
        var list = Recommendations(r.Who);
        if (page > 0) list = list.Skip((page - 1) * PageSize).Take(PageSize);
        return new { Status = true, Message = "", Products = list.Select(id => Json(Product(id), r.Who)).ToList() };
    }

    static IEnumerable<string> Recommendations(Subscriber s)
    {
        var owned = s == null ? new List<string>() : Account.Active(s).Select(p => p.ProductId).ToList();
        return D.Recommended.Where(id => !owned.Contains(id));
    }

    /// <summary>A section's products; section -99 ("recommended for you") holds the number's recommendations.</summary>
    static List<string> Products(Section x, Subscriber s) => x.Id == -99 ? Recommendations(s).ToList() : x.Products;

    static List<Plan> Plans(Item item) => item.Plans?.Count > 0 ? item.Plans : new List<Plan> { new() { Name = "Standard", Price = item.Price } };

    /// <summary>One product in the legacy `Product` shape.</summary>
    public static object Json(Item p, Subscriber s)
    {
        var section = D.Categories.Where(c => c.Id != 0).SelectMany(c => c.Subcategories).FirstOrDefault(x => x.Products.Contains(p.Id));
        var category = D.Categories.FirstOrDefault(c => c.Subcategories.Contains(section));
        var plans = Plans(p);
        var payments = D.PaymentMethods.Where(m => p.Payments.Count == 0 ? m.Gateway : p.Payments.Contains(m.Code)).ToList();
        var vendor = D.Vendors.FirstOrDefault(v => v.Id == p.Vendor) ?? new Vendor { Id = "1", Name = "Operator" };
        return new
        {
            Status = true, Message = "",
            ProductId = p.Id, ProductName = p.Name, ProductPrice = Money(p.Price), ProductRating = Math.Round(p.Rating, 1),
            ProductDescription = p.Description, ProductHowTo = p.HowTo,
            ProductPricing = $"{Money(p.Price)} / {p.ValidityDays} day{(p.ValidityDays == 1 ? "" : "s")}",
            CategoryId = category?.Id.ToString(), CategoryName = category?.Name, SubCategoryName = section?.Name,
            LabelDescription = "Description", LabelHowTo = "How to use", LabelPricing = "Price", ButtonBuy = "Buy",
            IsRedirectToLink = false, IsDownloadLink = false, HasVideo = false, Metadata = new { },
            VendorList = new[] { new { VendorId = vendor.Id, VendorName = vendor.Name, PriceList = plans.Select(x => new { PlanName = x.Name, Price = x.Price.ToString() }).ToList() } },
            PaymentList = payments.Select(m => new { MethodCode = m.Code, MethodName = m.Name }).ToList(),
            PaymentMatrix = new[] { payments.Count > 1 ? 1 : 0, plans.Count > 1 ? 1 : 0, 1, 1 },
            isInappBrowser = 0, isTransferable = p.Transferable ? 1 : 0, isAutoRenewable = p.Renewable ? 1 : 0, campaign = 0,
            IsWishlist = s?.Wishlist.Contains(p.Id) == true
        };
    }
}
