/*
 * Shows a terms-and-conditions screen whose body is a fixed HTML fragment placed in a label, and
 * records the user's acceptance. The page keeps one optional callback from its constructor. When
 * the agree handler runs with the checkbox ticked, it saves acceptance through AppPreferences and
 * then either runs that callback or pops the modal page through NavigationService. While the user
 * scrolls, a shortcut button is shown or hidden by comparing the scroll offset to three quarters
 * of the content height, and tapping that button scrolls to the bottom. Each appearance of the
 * page is reported to AnaltyticsService.
 */
namespace BelreNo.Pages
{
    using BelreNo.Controls.Bases;
    using BelreNo.Utils;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermAndConditionPage : BaseContentPage
    {
        /// <summary>
        /// Optional continuation supplied by whoever creates the page. It is set once in the
        /// constructor and read only in OnAgreeClicked. When it is non-null it takes the place of
        /// the default modal pop after the user agrees; when it is null the page closes itself
        /// through NavigationService.PopModal.
        /// </summary>
        private readonly Action action;

        /// <summary>
        /// The parameter defaults to null, so callers that pass no argument get the pop-the-modal
        /// behaviour on agreement. Passing a callback means that, after the preference is saved,
        /// the page only runs that callback and does not navigate by itself.
        /// </summary>
        public TermAndConditionPage(Action action = null)
        {
            // InitializeComponent must run before any named element is touched. It loads the XAML
            // and assigns fields such as labelTermAndCondition, checkBoxView, buttonGoTo and
            // scrollView. Setting the label text before this call would dereference a null field
            // and throw NullReferenceException.
            this.InitializeComponent();
            // Stored after the XAML is loaded but before any user interaction can happen, so
            // OnAgreeClicked always sees the final value.
            this.action = action;
            // The whole body is one HTML fragment built by concatenating string literals. It has
            // inline-styled div blocks for paragraphs, strong elements for section headings, and
            // br tags for spacing. Adjacent literals are joined with nothing in between, so any
            // space between words has to be written inside the literals themselves. Changing the
            // wording means editing these literals directly, because nothing else in the page
            // produces or alters this text.
            this.labelTermAndCondition.Text = "<div style=\"padding: 20px;\"><div style=\"font-size:16px;color:#4A4A4A;\">Selamat datang di aplikasi milik PT Velsalix 3 Indonesia (“FENVIZO”). FENVIZO menyediakan aplikasi mobile welratra+ dan" +
                                              "aplikasi lainnya (bersama-sama selanjutnya disebut sebagai “App”, “Aplikasi”) dan secara kolektif dengan semua" +
                                              "layanan yang disediakan melalui Aplikasi (selanjutnya disebut “Layanan”) memungkinkan pengguna untuk mengakses" +
                                              "informasi dan konten melalui App yang terinstal di smartphone atau tablet pengguna (selanjutnya disebut" +
                                              "“Informasi”).</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">Informasi didefinisikan sebagai profil pengguna dari produk FENVIZO, konten dan Informasi Pengguna (sebagaimana" +
                                              "didefinisikan di bawah). Adapun fitur tertentu dari Layanan, dapat diberlakukan suatu pedoman tambahan serta" +
                                              "persyaratan atau peraturan-peraturan yang akan ditampilkan pada Layanan sehubungan dengan fitur tersebut.Seluruh" +
                                              "persyaratan tambahan, pedoman dan peraturan tersebut dengan ini termasuk sebagai referensi dalam Syarat &Ketentuan" +
                                              "(S&K).</div><br /><strong style=\"font-size:20px;\">Akun</strong><br /><br /><div style=\"font-size:16px;color:#4A4A4A;\">1. Untuk menggunakan fitur tertentu dari Aplikasi (contohnya: untuk" +
                                              "menggunakan Layanan), Anda harus" +
                                              "menggunakan" +
                                              "nomor FENVIZO dan terhubung dengan jaringan FENVIZO. Aplikasi akan memberikan kode ontentifikasi ke nomor pengguna.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">2. FENVIZO memungkinkan pengguna untuk login menggunakan beberapa" +
                                              "perangkat, namun pengguna akan bertangung jawab" +
                                              "sepenuhnya " +
                                              "untuk setiap kesalahan yang terjadi selama penggunaan Aplikasi. FENVIZO berhak menurut kebijaksanannya" +
                                              "dan" +
                                              "demi keamanan seluruh pelanggannya, untuk menghapus akun tersebut jika ditemukan adanya indikasi penyalahgunaan" +
                                              "atau" +
                                              "penggunaan tidak wajar atas Layanan.</div><br /><strong style=\"font-size:20px\">Kekayaan Intelektual</strong><br /><br /><div style=\"font-size:16px;color:#4A4A4A;\">1. Kekayaan Intelektual dan Aplikasi mobile adalah sepenuhnya milik" +
                                              "FENVIZO.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">2. FENVIZO dapat setiap saat memodifikasi, menangguhkan, dan menghentikan" +
                                              "Layanan atau bagian daripadanya dengan" +
                                              "atau" +
                                              "tanpa pemberitahuan. Anda setuju bahwa FENVIZO tidak berkewajiban kepada Anda atau kepada pihak ketiga manapun atas" +
                                              "modifikasi apapun, suspensi, atau penghentian Layanan atau setiap bagian daripadanya.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">3. Anda dengan ini setuju bahwa semua hak kekayaan intelektual" +
                                              "termasuk" +
                                              "hak cipta, paten, merek dagang dan" +
                                              "rahasia" +
                                              "dagang, dalam Layanan ini sepenuhnya dimilki oleh pemberi lisensi atau FENVIZO.</div><br /><strong style=\"font-size:20px\">Informasi Pengguna</strong><br /><br /><div style=\"font-size:16px;color:#4A4A4A;\">1. “Informasi Pengguna” mencakup setiap dan semua informasi yang" +
                                              "disampaikan oleh pengguna atau Anda, atas" +
                                              "penggunaan Layanan (misalnya, konten dalam profil pengguna). Anda dengan ini bertanggun jawab atas Informasi" +
                                              "Pengguna tersebut. Bersama dengan semua risiko yang terkait dengan penggunaan Informasi Pengguna, termasuk atas" +
                                              "setiap keakuratan, kelengkapan, atau kegunaannya bagi orang lain, atau setiap pengungkapan Informasi Penggunayang" +
                                              "membuat Anda atau pihak ketiga dapat diidentifikasi secara pribadi. Anda dengan ini menyatakan dan menjaminbahwa" +
                                              "Informasi Pengguna tidak melanggar Kebijakan Penggunaan (didefinisikan di bawah). Anda dengan ini tidakmenyatakan" +
                                              "atau menyiratkan bahwa Informasi Pengguna Anda, dengan cara apapun, telah disediakan, disponsori atau didukungoleh" +
                                              "FENVIZO. Anda akan bertanggung jawab sepenuhnya atas Informasi Pengguna, dan akan bertanggung jawab jika, misalnya," +
                                              "Informasi Pengguna yang Anda sampaikan melanggar Kebijakan Penggunaan. FENVIZO tidak berkewajiban untuk melakukan" +
                                              "penyimpanan informasi Pengguna, dan informasi tersebut dapat dihapus sesuai dengan peraturan yang berlaku untuk" +
                                              "tujuan pemeliharaan sistem dari FENVIZO.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">2. \"Kebijakan Penggunaan\"<br /><strong style=\"font-size:20px\">A.</strong> Anda dengan ini setuju untuk tidak menggunakan Layanan yang" +
                                              "bertujuan untuk mengumpulkan,mengunggah, mengirimkan, menampilkan, atau mendistribusikan Informasi Pengguna; (i) yang melanggar hak pihak" +
                                              "ketiga," +
                                              "termasuk setiap hak cipta, merek dagang, paten, rahasia dagang, hak moral, hak privasi, hak publisitas, atau hak" +
                                              "kekayaan intelektual lainnya. (ii) hal yang melanggar hukum, melecehkan, kasar, merusak, mengancam, berbahaya," +
                                              "invasif dari pihak lain, vulgar, memfitnah, palsu, menyesatkan, pornografi, tidak senonoh, ofensif, rasisme," +
                                              "kefanatikan, kebencian, atau menimbulkan kerugian fisik terhadap kelompok atau individu; (iii) berbahaya untuk" +
                                              "anakdi bawah umur; atau (iv) melanggar setiap hukum, peraturan, atau kewajiban atau pembatasan dari pihak ketiga.<br /><br /><strong style=\"font-size:20px\">B.</strong> Anda setuju untuk tidak menggunakan Layanan ini untuk: (i)" +
                                              "mengunggah, mengirimkan, atau" +
                                              "mendistribusikan virus komputer, virus jaringan, atau perangkat lunak yang dimaksudkan untuk merusak atau" +
                                              "mengubah" +
                                              "sistem komputer atau data; (ii) mengirim iklan, materi promosi, junk mail, spam, surat berantai, skema piramida" +
                                              "atau" +
                                              "bentuk komersial lain atau sebaliknya; (iii) mengambil, menghimpun atau mengumpulkan informasi atau data" +
                                              "mengenai" +
                                              "pengguna lain, termasuk alamat e-mail, tanpa persetujuan mereka; (iv) mengganggu, atau membuat beban yang" +
                                              "berlebihan" +
                                              "atau tidak semestinya pada server atau jaringan yang tersambung ke Layanan, menyalahgunakan paket atau jaringan" +
                                              "atau" +
                                              "melanggar peraturan, kebijakan atau prosedur jaringan tersebut; (v) mencoba memperoleh akses tidak sah ke dalam" +
                                              "Layanan, sistem komputer atau jaringan lain yang terhubung atau digunakan bersama dengan Layanan, melalui" +
                                              "penggalian" +
                                              "sandi, atau cara lain; (vi) mengintervensi atau mengganggu pengguna lain dalam menikmati fasilitas dari Layanan;" +
                                              "(vii) menggunakan perangkat lunak atau script kedalam Layanan untuk mendapatkan beberapa account, mendapatkan" +
                                              "pencarian otomatis, permintaan untuk script, mengumpulkan data dari Layanan (kecuali memiliki persetujuan dari" +
                                              "FENVIZO" +
                                              "untuk menggunakan aplikasi pihak ketiga untuk tujuan sebagaimana mestinya).</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">3. Setiap pengguna dengan ini bertanggung jawab atas setiap dan semua" +
                                              "Informasi Pengguna tersebut. Karena kami" +
                                              "tidak " +
                                              "mengontrol seluruh Informasi Pengguna, maka dengan ini Anda mengakui dan setuju bahwa kami tidak" +
                                              "bertanggungjawab atas setiap Informasi Pengguna dan kami tidak menjamin adanya keakuratan, mata uang, kelayakan, atau" +
                                              "kualitasInformasi Pengguna apapun, dan dengan ini FENVIZO tidak bertanggung jawab untuk setiap Informasi Pengguna. Interaksi" +
                                              "dengan pengguna jasa lainnya adalah semata-mata merupakan hubungan hukum antara Anda dan pengguna atau pihakketiga" +
                                              "tersebut. Anda setuju bahwa FENVIZO tidak akan bertanggung jawab untuk setiap kerugian atau kerusakan yang timbul" +
                                              "sebagai akibat dari interaksi dengan pihak ketiga tersebut. Jika ada perselisihan antara Anda dengan pihakketiga" +
                                              "yang disampaikan melalui situs Layanan, maka kami tidak berkewajiban untuk bertanggung jawab dan terlibat dalam" +
                                              "transaksi maupun hubungan hukum tersebut.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">4. Pengguna dengan ini membebaskan FENVIZO (termasuk namun tidak terbatas" +
                                              "pada seluruh petugas, karyawan, Direktur,anak perusahaan, agen, pejabat pengganti, dan wakilnya) dari setiap permasalahan yang telah terjadi, sedang" +
                                              "terjadidan yang akan terjadi di masa depan sehubungan dengan sengketa, klaim, kontroversi, permintaan, kewajiban," +
                                              "tindakan" +
                                              "yang menyebabkan segala bentuk atau kegiatan yang termasuk cedera, kematian, dan kerusakan properti), yang telah" +
                                              "muncul atau timbul secara langsung maupun tidak langsung dari interaksi dengan, atau aktivitas melalui situs" +
                                              "atau" +
                                              "Layanan pengguna lain atau iklan dan situs pihak ketiga.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">5. Dengan mempertimbangkan bahwa Aplikasi dapat berisi iklan atau" +
                                              "tautan ke situs pihak ketiga, FENVIZO dengan ini" +
                                              "tidak " +
                                              "akan bertanggung jawab untuk setiap kerusakan, virus, atau kerugian akibat perubahan konten, setiap produk" +
                                              "yang ditawarkan oleh pihak ketiga, kejahatan, pelanggaran atau kerusakan atas Layanan karena penggunaan atau" +
                                              "akses" +
                                              "yang dilakukan oleh Pengguna.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">6. Pengguna akan bertanggung jawab untuk menjaga perangkat mereka" +
                                              "sendiri ketika melakukan instalasi Aplikasi" +
                                              "atau" +
                                              "perangkat lunak lainnya dan juga memastikan untuk mematuhi ketentuan hukum dan peraturan yang berlaku atas" +
                                              "penggunaan perangkat lunak apapun. Pengguna dengan ini juga bertanggung jawab untuk mengamankan Informasi" +
                                              "Pengguna" +
                                              "dan disarankan untuk melakukan backup dan memperbarui perangkat pengguna.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">7. Pengguna setuju bahwa Informasi Pengguna yang telah diberikan" +
                                              "selama" +
                                              "penggunaan Layanan ini dapat digunakan" +
                                              "oleh" +
                                              "FENVIZO, perusahaan afiliasinya, agen, vendor, kontraktor, dan atau bank untuk pengolahan instruksi pembayaran (jika" +
                                              "diperlukan) terkait dengan Layanan, Aplikasi, instalasi, dan penyediaan layanan telekomunikasi, pembayaran,Layanan" +
                                              "Pelanggan. FENVIZO dapat secara langsung atau melalui afiliasinya, agen, dan/atau mitra bisnisnya menggunakan" +
                                              "InformasiPengguna untuk melakukan pemasaran secara langsung sehubungan dengan Layanan telekomunikasi dan konten-konten" +
                                              "layanan tambahan dan/atau produk yang disediakan oleh FENVIZO dan perusahaan afiliasinya, vendor, kontraktor, dan" +
                                              "mitrabisnis lainnya terkait dengan produk.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">8. FENVIZO dapat mengumpulkan informasi identitas pengguna, kontak, email" +
                                              "alamat, nomor telepon, dan informasilainnya" +
                                              "yang mungkin diperlukan untuk pelaksanaan Layanan. Pengguna dengan ini menyetujui pengumpulan, pengolahan," +
                                              "penyimpanan, analisis, pengungkapan, routing dan distribusi informasi atas Informasi Pengguna sesuai dengan" +
                                              "ketentuan hukum dan peraturan yang berlaku di Republik Indonesia.</div><br /><div style=\"font-size:16px;color:#4A4A4A;\">9. S&K ini berlaku berdasarkan Undang-Undang Republik Indonesia." +
                                              "Berdasarakan ketentuan pasal yang ada, S&K" +
                                              "akan" +
                                              "berlaku sejak Anda menggunakan Layanan. FENVIZO dapat (a) menghapus hak-hak Anda untuk menggunakan Layanan (termasuk" +
                                              "akun FENVIZO) atau (b) membatalkan S&K ini setiap saat untuk alasan apapun berdasarkan kebijakan dari FENVIZO, termasuk" +
                                              "namun tidak terbatas kepada segala penggunaan Layanan yang melanggar S&K ini. Setelah penghentian S&K ini, akun" +
                                              "FENVIZO" +
                                              "dan hak untuk mengakses dan menggunakan Layanan ini akan segera berakhir. Dengan ini, Anda memahami bahwa" +
                                              "pemutusan" +
                                              "akun FENVIZO melibatkan penghapusan Informasi Pengguna dari database kami. FENVIZO tidak berkewajiban kepada Anda untuk" +
                                              "penghentian S&K, termasuk pemutusan akun FENVIZO atau penghapusan Informasi Pengguna ini. </div></div>";
        }

        /// <summary>
        /// Xamarin.Forms calls OnAppearing each time the page becomes visible, not only the first
        /// time. A page that is shown, covered and shown again is therefore tracked again on each
        /// return.
        /// </summary>
        protected override void OnAppearing()
        {
            // The base implementation runs first so that whatever BaseContentPage does on
            // appearance has happened before the screen is tracked.
            base.OnAppearing();
            // Reports a screen view to AnaltyticsService, passing a readable title and the page's
            // type name as two separate strings.
            AnaltyticsService.TrackScreen("Term and Condition", "TermAndConditionPage");
        }

        /// <summary>
        /// Handler for the agree button. It acts only when the checkbox is ticked. It then persists
        /// the acceptance and hands control either to the caller's callback or to a modal pop,
        /// never both.
        /// </summary>
        private void OnAgreeClicked(object sender, EventArgs e)
        {
            // Guard: with the checkbox unticked the tap does nothing at all. Nothing is saved, no
            // callback runs, the page stays open, and the user gets no message from this code.
            if (!checkBoxView.IsChecked)
            {
                return;
            }
            // The acceptance is written before either continuation runs, so it is already stored
            // when the callback executes or the page is popped. Code running inside the callback
            // can therefore read the saved answer.
            AppPreferences.SetTermAndConditionAnsweer(true);
            // A non-null callback takes over entirely from the default navigation. The early
            // return below keeps PopModal from also running, so with a callback supplied the page
            // is not removed here.
            if (action != null)
            {
                // The null-conditional call repeats the check in the enclosing if. Inside this
                // branch action is always non-null, because the field is readonly and was set only
                // in the constructor.
                this.action?.Invoke();
                return;
            }
            // Reached only when no callback was given: the page closes itself through
            // NavigationService.PopModal, passing true.
            NavigationService.PopModal(true);
        }

        /// <summary>
        /// Runs on each scroll event of the scroll view and recomputes whether the jump-to-bottom
        /// button is shown. Until the first scroll event, the button keeps whatever visibility it
        /// was given when the XAML loaded.
        /// </summary>
        private void OnViewScrolled(object sender, ScrolledEventArgs e)
        {
            // The button is visible while the top scroll offset is below 75 percent of the content
            // height. For example, with content 2000 units tall the threshold is 1500: at ScrollY
            // 1400 the button shows, and at 1600 it hides. The largest offset the view can reach
            // is content height minus viewport height. With a 600-unit viewport that is 1400,
            // which never reaches 1500, so the button hides only when the viewport is at most a
            // quarter of the content height.
            buttonGoTo.IsVisible = e.ScrollY < scrollView.Content.Height * 0.75;
        }

        /// <summary>
        /// Handler for the button that jumps straight to the end of the terms so the checkbox and
        /// agree button can be reached without scrolling through the text.
        /// </summary>
        private void OnGoToTapped(object sender, EventArgs e)
        {
            // The target offset is content height minus viewport height, which puts the last line
            // of content at the bottom edge of the view. For example, 2000 minus 600 gives 1400.
            // The final true requests an animated scroll. The returned Task is not awaited, so the
            // handler returns while the scroll is still running, and scroll events raised along
            // the way pass through OnViewScrolled as usual.
            scrollView.ScrollToAsync(0, scrollView.Content.Height - scrollView.Height, true);
        }
    }
}
