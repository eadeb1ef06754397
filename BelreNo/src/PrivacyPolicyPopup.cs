/*
 * Shows a modal terms-and-conditions popup that the user leaves by tapping an agree button, then
 * runs an optional callback when the popup goes away. The constructor reads the current culture
 * once and uses it twice. For the exact value "en" it stacks three white labels of English text
 * inside a scroll view. For any other value it shows an HTML page in a web view instead. The only
 * state shared past construction is the stored callback: the button's click handler removes the
 * popup, and the disappearing override then invokes that callback.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Localization;
using BelreNo.SideMenu;

namespace BelreNo
{
    public class PrivacyPolicyPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Callback supplied by the caller and invoked from OnDisappearing; it stays null when the
        /// caller passes nothing, and the null-conditional call there makes that harmless.
        /// </summary>
        Action _onDisappear;

        /// <summary>
        /// Builds the whole visual tree up front and assigns it to Content at the end, so the popup
        /// is fully laid out before it is pushed. Every step sits inside one try block whose catch
        /// is empty. If any step throws, such as a missing "NormalFont" resource or a failing
        /// culture lookup, the constructor still returns normally, and any remaining steps,
        /// including setting Content and wiring the button, are skipped.
        /// </summary>
        public PrivacyPolicyPopup(Action onDisappear = null)
        {
            try
            {
                // With background taps disabled, tapping outside the dark panel does not dismiss
                // the popup, so the agree button's handler is the way this class itself provides
                // to remove it.
                this.CloseWhenBackgroundIsClicked = false;

                // Stored before any layout work, so the callback is kept even when a later step
                // throws and the rest of the constructor is skipped.
                _onDisappear = onDisappear;

                // The culture is turned into a string once and compared by exact, case-sensitive
                // equality below. Only the bare value "en" selects the English branch; a
                // region-qualified name such as "en-US", or "EN", falls to the else branch and
                // gets the web view.
                var culture = App.Localize.GetCulture().ToString();

                // Records a tracking event each time the popup is constructed, before any layout
                // is built and whichever language branch is taken later.
                GoogleAnalyticService.TrackEvent(this, "Login", "Privacy Policy", "Privacy Policy");

                // Root container for the popup. Its opacity of 0.7 also applies visually to every
                // child, so the text and the agree button are drawn semi-transparent over the
                // black background as well. The padding of 10 insets every cell, which the web
                // view's negative margin later undoes.
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Opacity = 0.7,
                    Padding = new Thickness(10)
                };
                // Row 0 takes all height that is left over, so it holds the scrolling text or the
                // web view and grows with the screen.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // Row 1 is auto-sized to its content, which is the agree button. It keeps the
                // button pinned below the text instead of pushing it off screen when the text is
                // long.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // The three labels share one style, size and color, and only their text differs.
                // The terms text is split across several labels instead of one large label, and
                // the split points fall between numbered clauses.
                Label labelAgreement1 = new Label()
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["NormalFont"],
                    FontSize = 14,
                    TextColor = Color.White,
                };

                // Second block of terms text. It is placed directly under the first label in the
                // same stack, so its leading line breaks act as the gap between sections.
                Label labelAgreement2 = new Label()
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["NormalFont"],
                    FontSize = 14,
                    TextColor = Color.White,
                };

                // Third block, appended after the second label; its leading line breaks space it
                // from the preceding clause.
                Label labelAgreement5 = new Label()
                {
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["NormalFont"],
                    FontSize = 14,
                    TextColor = Color.White,
                };

                // First of two checks on the same culture string. This one picks which text each
                // label gets, and the check further down picks the widget that is shown.
                if (culture.Equals("en"))
                {
                    // Plain text with embedded carriage-return and line-feed pairs and tab
                    // characters. The label renders these as line breaks and indents, so the
                    // numbered clauses line up without any markup.
                    labelAgreement1.Text = "Terms & Conditions (“T&C”)  welratra+\r\n\r\nPT Telekomix , provides a welratra+ mobile application  (the \"App\" and collectively with all services provided through the App (the \"Services\") that allows user to access information and content through the App installed in user's smartphone or tablet’s (\"Information\"). Information is defined as the user profile, TELEKOMIX’s products, contents and User Information (as defined below). Certain features of the Services, may be subject to additional guidelines, terms, or rules, which will be posted on the Service in connection with such features. All such additional terms, guidelines, and rules are incorporated by reference into this T&C.\r\n\r\nT&C sets forth the legally binding terms for your use of the Services. These terms of use are subject to change, from time to time, we will advise you of changes to these terms by posting the updated terms on TELEKOMIX  website. By accessing or using the TELEKOMIX  website or Services, you are accepting this T&C.\r\nACCOUNTS\r\n1.\tIn order to use certain features of the App (e.g., to use the Services), you must use your TELEKOMIX  number and connect to TELEKOMIX  network. The App will provide an authentication code to the User’s number. \r\n2.\tTELEKOMIX  allows users to login on multiple devices, however the user will be fully responsible for any misconduct that occur during the use of the App. TELEKOMIX  has the right to suspend his or her account, if there is an indication found by TELEKOMIX  for any misuse or abusive usage of the Service.\r\nINTELLECTUAL PROPERTY; SUSPENSION\r\n1.\tThe intellectual property and mobile application of App belongs to TELEKOMIX .\r\n2.\tTELEKOMIX  reserves the right, at any time, to modify, suspend, or discontinue the Services or any part thereof with or without notice. You agree that TELEKOMIX  will not be liable to you or to any third party for any modification, suspension, or discontinuance of Services or any part thereof.\r\n3.\tYou acknowledge that all the intellectual property rights, including copyrights, patents, trademarks, and trade secrets, in the Services are owned by TELEKOMIX  or TELEKOMIX ’s licensors. \r\n USER INFORMATION";


                    // Continues the numbered section that the first label's heading opens; the
                    // leading line break separates it from that heading.
                    labelAgreement2.Text = "\r\n1.\t\"User Information\" means any and all information that a user/you submits to, or uses with, the Services (e.g., content in the user's profile). You are responsible for your User Information. Together with all risks associated with use of your User Information, including any reliance on its accuracy, completeness or usefulness by others, or any disclosure of your User Information that makes you or any third party personally identifiable. You hereby represent and warrant that your User Information does not violate the Acceptable Use Policy (defined below). You may not state or imply that your User Information is in any way provided, sponsored or endorsed by TELEKOMIX . You will be fully responsible for your User Information, you may expose yourself to liability if, for example, your User Information violates the Acceptable Use Policy. TELEKOMIX  is not obligated to backup any User Information and User Information may be deleted in accordance with prevailing regulations for maintenance purpose. \r\n\r\n2.\tAcceptable Use Policy. The following sets forth TELEKOMIX  \"Acceptable Use Policy\": (a) You agree not to use the Services to collect, upload, transmit, display, or distribute any User Information (i) that violates any third-party right, including any copyright, trademark, patent, trade secret, moral right, privacy right, right of publicity, or any other intellectual property or proprietary right; (ii) that is unlawful, harassing, abusive, tortious, threatening, harmful, invasive of another's privacy, vulgar, defamatory, false, intentionally misleading, pornographic, obscene, patently offensive, promotes racism, bigotry, hatred, or physical harm of any kind against any group or individual or is otherwise objectionable; (iii) that is harmful to minors in any way; or (iv) that is in violation of any law, regulation, or obligations or restrictions imposed by any third party. (b) In addition, you agree not to use the Services to: (i) upload, transmit, or distribute any computer viruses, worms, or any software intended to damage or alter a computer system or data; (ii) send unsolicited or unauthorized advertising, promotional materials, junk mail, spam, chain letters, pyramid schemes, or any other form of duplicative or unsolicited messages, whether commercial or otherwise; (iii) harvest, collect, gather or assemble information or data regarding other users, including e-mail addresses, without their consent; (iv) interfere with, disrupt, or create an undue burden on servers or networks connected to the Services, abusing the package or network or violate the regulations, policies or procedures of such networks; (v) attempt to gain unauthorized access to the Services, other computer systems or networks connected to or used together with the Services, through password mining or other means; (vi) harass or interfere with another user's use and enjoyment of the Services; or (vii) introduce software or automated agents or scripts to the Services so as to produce multiple accounts, generate automated searches, requests and queries, or to strip, scrape, or mine data from the Services (except that we grant the operators of public search engines revocable permission to use any third party application to copy materials from the Site for the sole purpose of and solely to the extent necessary for creating publicly available searchable indices of the materials, but not caches or archives of such materials).";

                    // Ends with blank lines, which leaves trailing space at the bottom of the
                    // scroll view so the last clause is not flush against the button row.
                    labelAgreement5.Text = "\r\n\r\n3.\tOther Users. Each user is solely responsible for any and all of its User Information. Because we do not control User Information, you acknowledge and agree that we are not responsible for any User Information and we make no guarantees regarding the accuracy, currency, suitability, or quality of any User Information, and we assume no responsibility for any User Information. Your interactions with other Service users are solely between you and such user. You agree that TKX will not be responsible for any loss or damage incurred as the result of any such interactions. If there is a dispute between you and any Site or Service user, we are under no obligation to become involved.\r\n\r\n4.\tRelease. User hereby release and forever discharge TELEKOMIX  (including but not limited to our officers, employees, directors, subsidiaries, agents, successors, and assigns) from, and hereby waive and relinquish, each and every past, present and future dispute, claim, controversy, demand, right, obligation, liability, action and cause of action of every kind and nature (including personal injuries, death, and property damage), that has arisen or arises directly or indirectly out of, or relates directly or indirectly to, any interactions with, or act or omission of, other Site or Service users or Advertisements and Third Party Sites.\r\n\r\n5.\tConsidering that the App may contain advertisement and or link to third party supplier, TELEKOMIX  shall not be held responsible for any damage, virus or loss due to content change, any materials offered by third party, crime, violation or malfunction of the Services due to the use of Service or access made by the User. \r\n\r\n6.\tUser will responsible to take care of their own device while installing the Apps or any other software and also ensure to comply with any prevailing laws and regulation related to the use of software. Users also responsible to keep their content information secure and to backup and update their devices.\r\n\r\n7.\tThe User agrees that User Information that have been provided during the use of the Service can be used by TELEKOMIX , TELEKOMIX ’s affiliated companies, agents, vendors, contractors and banks for processing any payment instructions (if applicable) for the purpose of the Services, App, installation and provision of the related telecommunications service, payment, settlement and customer services. TELEKOMIX  may, directly or through its affiliates companies, agents and/or business partners use User Information for direct marketing of the Services and related telecommunication value-added service and/or product provided by TELEKOMIX  and its affiliated companies, vendors, contractors and business partner with other related products.\r\n\r\n8.\tTELEKOMIX  may collect the User’s identity information, contact information, email address and phone number and other information that may be required for the performance of the Service. User hereby consents the collection, processing, storage, analysis, disclosure, routing and distribution of such information and User Information in accordance with the prevailing laws and regulations.\r\n\r\n9.\tThis T&C is duly organized under the laws of Republic of Indonesia. Subject to this section, T&C will remain in full force and effect while you use the Services. We may (a) suspend your rights to use the Services (including your TELEKOMIX  Account) or (b) terminate this T&C, at any time for any reason at our sole discretion, including for any use of the Services in violation of this T&C. Upon termination of this T&C, your TELEKOMIX  Account and the right to access and use the Services will terminate immediately. You understand that any termination of your TELEKOMIX  Account involves deletion of your User Information associated therewith from our databases. TKX will not have any liability whatsoever to you for any termination of this T&C, including for termination of your TELEKOMIX  Account or deletion of your User Information. \r\n\r\n";
                }
                else
                {
                    // Text for every culture other than exact "en". The second check below routes
                    // that same case to the web view, so these label texts are assigned but are
                    // not placed in the layout.
                    labelAgreement1.Text = "Syarat & Ketentuan (\\\"T&C\") welratra +\r\n\r\nPT Telekomix (\"TKX\"), menyediakan aplikasi mobile welratra+ (\"App\", “Aplikasi” dan secara kolektif dengan semua layanan yang disediakan melalui Aplikasi (\"Layanan\") yang memungkinkan pengguna untuk mengakses informasi dan konten melalui App yang terinstal di smartphone atau tablet pengguna (\"Informasi\"). Informasi didefinisikan sebagai profil pengguna dari produk TKX, konten dan Pengguna Informasi (sebagaimana didefinisikan di bawah). Fitur tertentu dari Layanan, dapat berlaku suatu pedoman tambahan serta persyaratan atau peraturan-peraturan yang akan ditampilkan pada Layanan sehubungan dengan fitur tersebut. Seluruh persyaratan tambahan, pedoman dan peraturan tersebut dengan ini termasuk sebagai referensi dalam T&C.\r\n\r\nT&C dengan ini mengikat secara hukum atas penggunaan terhadap Layanan. Syarat penggunaan ini dapat berubah sewaktu waktu yang akan diinformasikan melalui perubahan yang ditampilkan dalam halaman situs TKX. Dengan mengakses atau menggunakan situs TKX atau layanan, maka Anda telah menerima T&C ini.\r\n\r\nAKUN\r\n\r\n1. \tUntuk menggunakan fitur tertentu dari Aplikasi (contohnya: untuk menggunakan Layanan), Anda harus menggunakan nomor TKX dan terhubung dengan jaringan TKX. Aplikasi akan memberikan kode otentifikasi pengguna nomor. \r\n2. \tTKX memungkinkan pengguna untuk login dalam beberapa perangkat, namun pengguna akan bertanggung jawab sepenuhnya untuk setiap kesalahan yang terjadi selama penggunaan Aplikasi. TKX memiliki hak untuk menghapus akun tersebut jika ditemukan adanya indikasi penyalahgunaan atau penggunaan tidak wajar atas Layanan.\r\n\r\nKEKAYAAN INTELEKTUAL; SUSPENSI\r\n\r\n1. \tKekayaan Intelektual dan Aplikasi mobile adalah sepenuhnya milik TKX.\r\n2. \tTKX setiap saat memiliki hak untuk memodifikasi, menangguhkan, atau menghentikan Layanan atau bagian daripadanya dengan atau tanpa pemberitahuan. Anda setuju bahwa TKX tidak berkewajiban kepada Anda atau kepada pihak ketiga manapun atas modifikasi apapun, suspensi, atau penghentian Layanan atau setiap bagian daripadanya.\r\n3. \tAnda dengan ini setuju bahwa semua hak kekayaan intelektual, termasuk hak cipta, paten, merek dagang dan rahasia dagang, dalam Layanan ini sepenuhnya dimiliki oleh pemberi lisensi dan atau TKX.\r\n\r\nINFORMASI PENGGUNA\r\n\r\n1. \t\"Informasi Pengguna\" berarti setiap dan semua informasi yang disampaikan oleh pengguna atau anda atas penggunaan Layanan (misalnya, konten dalam profil pengguna). Anda dengan ini bertanggung jawab atas Informasi Pengguna tersebut. Bersama dengan semua risiko yang terkait dengan penggunaan Informasi Pengguna, termasuk atas setiap keakuratan, kelengkapan, atau kegunaannya bagi orang lain, atau setiap pengungkapan Informasi Pengguna yang membuat Anda atau pihak ketiga dapat diidentifikasi secara pribadi. Anda dengan ini menyatakan dan menjamin bahwa Informasi Pengguna tidak melanggar Kebijakan Penggunaan (didefinisikan di bawah). Anda dengan ini tidak menyatakan atau menyiratkan bahwa Informasi Pengguna Anda dengan cara apapun telah disediakan, disponsori atau didukung oleh TKX. Anda akan bertanggung jawab sepenuhnya atas Informasi Pengguna, dana akan bertanggung jawab jika, misalnya, Informasi Pengguna yang Anda sampaikan melanggar Kebijakan Penggunaan. TKX tidak wajib untuk melakukan penyimpanan Informasi Pengguna dan informasi tersebut dapat dihapus sesuai dengan peraturan yang berlaku untuk tujuan pemeliharaan sistem dari TKX. ";
                    // The no-break space characters between line breaks give each blank line some
                    // content.
                    labelAgreement2.Text = "\r\n\u00A0\r\n2. \t\"Kebijakan Penggunaan\" (a) Anda dengan ini setuju untuk tidak menggunakan Layanan untuk mengumpulkan, meng-upload, mengirimkan, menampilkan, atau mendistribusikan Informasi Pengguna (i) yang melanggar hak pihak ketiga, termasuk setiap hak cipta, merek dagang, paten, rahasia dagang, hak moral, hak privasi, hak publisitas, atau hak kekayaan intelektual lainnya (ii) hal yang melanggar hukum, melecehkan, kasar, merusak, mengancam, berbahaya, invasif dari pihak lain, vulgar, memfitnah, palsu, menyesatkan, pornografi, tidak senonoh, ofensif, rasisme, kefanatikan, kebencian, atau menimbulkan kerugian fisik terhadap kelompok atau individu; (iii) berbahaya untuk anak di bawah umur; atau (iv) melanggar setiap hukum, peraturan, atau kewajiban atau pembatasan dari pihak ketiga. (b) di samping itu, Anda setuju untuk tidak menggunakan Layanan ini untuk: (i) upload, mengirimkan, atau mendistribusikan virus komputer, virus jaringan, atau perangkat lunak yang dimaksudkan untuk merusak atau mengubah sistem komputer atau data; (ii) mengirim iklan, materi promosi, junk mail, spam, surat berantai, skema piramida atau bentuk komersial lain atau sebaliknya; (iii) mengambil, menghimpun atau mengumpulkan informasi atau data mengenai pengguna lain, termasuk alamat e-mail, tanpa persetujuan mereka; (iv) mengganggu, atau membuat beban yang berlebihan atau tidak semestinya pada server atau jaringan yang tersambung ke Layanan, menyalahgunakan paket atau jaringan atau melanggar peraturan, kebijakan atau prosedur jaringan tersebut; (v) mencoba memperoleh akses tidak sah ke dalam Layanan, sistem komputer atau jaringan lain terhubung ke atau digunakan bersama dengan Layanan, melalui penggalian sandi, atau cara lain; (vi) mengintervensi atau mengganggu pengguna lain dalam menikmati fasilitas dari Layanan; (vii) menggunakan perangkat lunak atau script kedalam Layanan untuk menghasilkan beberapa account, menghasilkan pencarian otomatis, permintaan untuk script, mengumpulkan data dari Layanan (kecuali diijinkan oleh TKX untuk menggunakan aplikasi pihak ketiga untuk tujuan sebagaimana disetujui oleh TKX).\r\n\u00A0\r\n3. \tPengguna lain. Setiap pengguna dengan ini bertanggung jawab atas setiap dan semua Informasi Pengguna tersebut. Karena kami tidak mengontrol seluruh Informasi Pengguna, maka dengan ini Anda mengakui dan setuju bahwa kami tidak bertanggung jawab atas setiap Informasi Pengguna dan kami tidak menjaminan adanya keakuratan, mata uang, kelayakan, atau kualitas Informasi Pengguna apapun, dan dengan ini TKX tidak bertanggung jawab untuk setiap Informasi Pengguna. Interaksi dengan pengguna jasa lainnya adalah semata-mata adalah hubungan hukum antara anda dan pengguna atau pihak ketiga tersebut. Anda setuju bahwa TKX tidak akan bertanggung jawab untuk setiap kerugian atau kerusakan yang timbul sebagai akibat dari interaksi dengan pihak ketiga tersebut. Jika ada perselisihan antara Anda dengan pihak ketiga yang disampaikan melalui situs Layanan, maka kami tidak berkewajiban untuk bertanggung jawab dan terlibat dalam transaksi maupun hubungan hukum tersebut.\r\n\r\n4. \tPengguna dengan ini melepaskan TKX (termasuk namun tidak terbatas pada seluruh petugas, karyawan, Direktur, anak perusahaan, agen, pejabat pengganti, dan wakilnya), dan dengan ini melepaskan, setiap permasalah yang telah terjadi, sedang terjadi dan yang akan terjadi di masa depan sehubungan dengan sengketa, klaim, kontroversi, permintaan, kewajiban, tindakan yang menyebabkan segala bentuk atau kegiatan yang termasuk cedera, kematian, dan kerusakan properti), yang telah muncul atau timbul secara langsung maupun tidak langsung dari interaksi dengan, atau aktivitas melalui situs atau Layanan pengguna lain atau iklan dan situs pihak ketiga.\r\n\u00A0\r\n5. \tDengan mempertimbangkan bahwa Aplikasi dapat berisi iklan atau tautan ke situs pihak ketiga, TKX dengan ini tidak akan bertanggung jawab untuk setiap kerusakan, virus, atau kerugian akibat perubahan konten, setiap produk yang ditawarkan oleh pihak ketiga, kejahatan, pelanggaran atau kerusakan atas Layanan karena penggunaan atau akses yang dilakukan oleh Pengguna.\r\n\u00A0\r\n6. Pengguna akan bertanggung jawab untuk menjaga perangkat mereka sendiri ketika melakukan instalasi Aplikasi atau perangkat lunak lainnya dan juga memastikan untuk mematuhi ketentuan hukum dan peraturan yang berlaku atas penggunaan perangkat lunak apapun. Pengguna dengan ini juga bertanggung jawab untuk mengamankan Informasi Pengguna mereka dan disarankan untuk melakukan backup dan memperbarui perangkat mereka.\r\n\u00A0\r\n";
                    // Last block of this branch's label text, assigned the same way as the two
                    // above.
                    labelAgreement5.Text = "7. \tPengguna setuju bahwa Informasi Pengguna yang telah diberikan selama penggunaan Layanan ini dapat digunakan oleh TKX, perusahaan afiliasinya, agen, vendor, kontraktor dan atau bank untuk pengolahan instruksi pembayaran (jika diperlukan) terkait dengan Layanan, Aplikasi, instalasi, dan penyediaan layanan telekomunikasi, pembayaran, Layanan Pelanggan. TKX mungkin, dapat secara langsung atau melalui afiliasinya, agen, dan/atau mitra bisnisnya menggunakan Informasi Pengguna untuk melakukan pemasaran secara langsung sehubungan dengan Layanan telekomunikasi dan konten-konten layanan tambahan dan/atau produk yang disediakan oleh TKX dan perusahaan afiliasinya, vendor, kontraktor, dan mitra bisnis lainnya yang terkait dengan produk.\r\n\u00A0\r\n8. \tTKX dapat mengumpulkan informasi identitas pengguna, kontak, email alamat dan nomor telepon dan informasi lainnya yang mungkin diperlukan untuk pelaksanaan Layanan. Pengguna dengan ini menyetujui pengumpulan, pengolahan, penyimpanan, analisis, pengungkapan, routing dan distribusi informasi atas Informasi Pengguna sesuai dengan ketentuan hukum dan peraturan yang berlaku di Republik Indonesia.\r\n\u00A0\r\n9. \tT&C ini berlaku berdasarkan Undang-Undang Republik Indonesia. Berdasarakan ketentuan pasal ini, T&C akan berlaku sejak Anda menggunakan Layanan. TKX dapat (a) menghapus hak-hak Anda untuk menggunakan Layanan (termasuk akun TKX) atau (b) membatalkan T&C ini setiap saat untuk alasan apapun berdasarkan kebijakan dari TKX, termasuk namun tidak terbatas kepada segala penggunaan Layanan yang melanggar T&C ini. Setelah penghentian ini T&C ini, akun TKX dan hak untuk mengakses dan menggunakan Layanan ini akan segera berakhir. Anda memahami bahwa pemutusan akun TKX melibatkan penghapusan Informasi Pengguna dari database kami. TKX tidak berkewajiban kepada Anda untuk penghentian T&C, termasuk pemutusan akun TKX atau penghapusan Informasi Pengguna ini.";
                }

                // Vertical stack that holds the content of row 0 in both branches: the three
                // labels in one case, the web view in the other.
                var stackGrid = new StackLayout
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                // Second, independent check of the same string. Both checks compare one unchanged
                // value, so the text chosen above and the widget chosen here always agree.
                if (culture.Equals("en"))
                {
                    // The add order fixes the reading order: label 1, then label 2, then label 5.
                    stackGrid.Children.Add(labelAgreement1);
                    stackGrid.Children.Add(labelAgreement2);
                    stackGrid.Children.Add(labelAgreement5);
                    // Alias for the grid's child collection. Its Add overload takes a column and a
                    // row, which the else branch does not use.
                    var gridInside = grid.Children;
                    // Wraps the stack so text taller than row 0 can be scrolled. Row 0 is
                    // star-sized, so the scroll view gets the height that is left after the button
                    // row.
                    var grdLbl = new ScrollView
                    {
                        Content = stackGrid,
                        Padding = new Thickness(10),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                    };
                    // Column 0, row 0: the scrollable text occupies the star-sized row above the
                    // button.
                    gridInside.Add(grdLbl, 0, 0);
                }
                else
                {
                    // Other cultures get an HTML page instead of labels. The margin of -10 cancels
                    // the grid's padding of 10 on each side, so the view reaches the panel's
                    // edges. Its height is fixed at the screen height less 100; with a screen
                    // height of 800 it asks for 700, which leaves room for the button row.
                    var webview = new WebView
                    {
                        Margin = new Thickness(-10),
                        HeightRequest = App.ScreenHeight - 100,
                        WidthRequest = App.ScreenWidth,
                        Source = new HtmlWebViewSource
                        {
                            Html = TermAndConditionText.Html
                        }
                    };

                    // The web view goes into the same stack the English branch uses, but the stack
                    // is not wrapped in a scroll view. Scrolling is left to the web view itself.
                    stackGrid.Children.Add(webview);
                    // Added without a row or column, so the stack lands in cell 0,0, the same
                    // star-sized row the scroll view uses in the other branch.
                    grid.Children.Add(stackGrid);
                }

                // Outlined button on a transparent background. Its label is the localized
                // resource, uppercased with the current culture's casing rules, and it is aligned
                // to the right edge of its cell.
                var iAgreeButton = new FlatButton
                {
                    Text = TextResources.IAgree.ToUpper(),
                    HorizontalOptions = LayoutOptions.End,
                    BorderColor = Color.White,
                    BorderWidth = 2,
                    BorderRadius = 2,
                    TextColor = Color.White,
                    BackgroundColor = Color.Transparent,
                };
                // Runs each time the page's size changes, not only once. It writes the same size
                // every time because the base width is fixed and does not come from the event
                // arguments or the page's actual size.
                this.SizeChanged += (sender, args) =>
                {
                    // Base width used to size the button. On non-Android platforms the request is
                    // 480 × 0.21 = 100.8; on Android it is 480 × 0.22 = 105.6. The height is 40 in
                    // both cases.
                    var width = 480;
                    iAgreeButton.WidthRequest = Device.RuntimePlatform != Device.Android ? width * 0.21 : width * 0.22;
                    iAgreeButton.HeightRequest = 40;
                };
                // Removing the popup through the Rg.Plugins.Popup navigation extension causes the
                // page to disappear, and OnDisappearing then runs the caller's callback. The agree
                // action is therefore reported to the caller only through that callback.
                iAgreeButton.Clicked += async (sender, e) =>
                {
                    await Navigation.RemovePopupPageAsync(this);
                };
                // Row 1 is auto-sized to the button's requested height of 40 once the size handler
                // has run.
                grid.Children.Add(iAgreeButton, 0, 1);

                // Assigned last, so the page shows nothing until the whole tree is built. If an
                // earlier step throws, the catch below skips this assignment and the popup has no
                // content.
                this.Content = grid;
            }
            catch (Exception)
            {
            }
        }


        #region METHODS
        /// <summary>
        /// Runs the base popup behavior first, then the caller's callback. The callback therefore
        /// runs after the popup has begun leaving the screen, and it fires whichever way the popup
        /// disappears, not only through the agree button.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The null-conditional call means a popup constructed without a callback, which is the
            // default parameter value, simply does nothing here.
            _onDisappear?.Invoke();
        }
        #endregion
    }
}
