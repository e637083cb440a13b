/*
 * Drives the GZIPメイン form under NUnit the way a user would. Each test writes files into its own
 * temp folder, passes paths to the form's private drop handler through reflection, sets check
 * boxes and clicks buttons. It then checks the files on disk, the label texts and the captions of
 * every message box shown. A 50 ms timer, started in SetUp, records and closes each box so the
 * modal dialogs raised during a click do not block the test. Controls and the handler are reached
 * by name through reflection, so renaming them breaks these tests at run time, not at compile
 * time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;
using WindowsFormsApplication1;

namespace GzipTests
{
    /// <summary>
    /// GZIPメインをユーザーと同じ操作(ドロップ、チェック、ボタン)で動かすテストです。
    /// </summary>
    [TestFixture]
    public class GzipTests
    {
        /// <summary>
        /// Public is left out, so only non-public members are found; a public or misspelled name
        /// makes GetField return null, and the helpers then throw.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
        /// <summary>
        /// These captions must match the form's message box titles exactly, because answer_box
        /// picks Yes or OK by caption and the tests compare the recorded list.
        /// </summary>
        const string ErrorCaption = "じ～じっぷくん えらぁ～";
        const string DoneCaption = "じ～じっぷくん 完了メッセージ";
        const string AskCaption = "じ～じっぷくん 確認メッセージ";
        /// <summary>
        /// List files are written in this encoding, and the saved failure list is read back in it,
        /// so the Japanese file name in ListCompress_CompressesEachShiftJisEntry round-trips.
        /// </summary>
        static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        string dir;
        string oldDir;
        GZIPメイン form;
        Timer answerer;
        /// <summary>
        /// A closed box can stay visible until its modal loop notices the DialogResult, so later
        /// ticks skip this one to avoid recording it twice.
        /// </summary>
        Form answered;
        List<string> captions;

        [SetUp]
        public void SetUp()
        {
            oldDir = Environment.CurrentDirectory;
            // A random folder per test keeps the tests' files apart, which lets the
            // directory-entry counts below be exact.
            dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            //保存リストはカレントディレクトリに出るので、テスト用フォルダにする
            Environment.CurrentDirectory = dir;
            form = new GZIPメイン();
            form.Show();
            captions = new List<string>();
            answered = null;
            // A Windows Forms timer ticks on the UI thread through the message loop, so it still
            // fires while a message box's own modal loop runs inside a button click.
            answerer = new Timer();
            answerer.Interval = 50;
            answerer.Tick += answer_box;
            answerer.Start();
        }

        [TearDown]
        public void TearDown()
        {
            answerer.Dispose();
            form.Dispose();
            // The old directory is restored before the delete, because Windows will not delete a
            // folder that is the process's current directory.
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        // 開いているメッセージボックスの見出しを記録して、はい(確認)かOKで閉じる
        void answer_box(object sender, EventArgs e)
        {
            Form box = null;
            // Only one box is open at a time, so the loop keeps the last visible form that is
            // neither the main form nor the box already answered.
            foreach (Form open in Application.OpenForms)
            {
                if (open != form && open != answered && open.Visible)
                {
                    box = open;
                }
            }
            if (box == null)
            {
                return;
            }
            answered = box;
            captions.Add(box.Text);
            // Setting DialogResult on a modal form closes it; the confirm box gets Yes and every
            // other box gets OK.
            box.DialogResult = box.Text == AskCaption ? DialogResult.Yes : DialogResult.OK;
        }

        T field<T>(string name)
        {
            // GetValue ignores the target for static fields, so this works for both kinds.
            return (T)typeof(GZIPメイン).GetField(name, Any).GetValue(form);
        }

        void drop(params string[] paths)
        {
            DataObject data = new DataObject(DataFormats.FileDrop, paths);
            // The DataObject holds a string array in FileDrop format, which is the form a drop
            // from the file manager takes. The handler is invoked directly with the form as
            // sender, so no real drag happens.
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            typeof(GZIPメイン).GetMethod("GZIPメイン_DragDrop", Any).Invoke(form, new object[] { form, e });
        }

        void click(string button)
        {
            // PerformClick raises Click synchronously; it returns only after answer_box has closed
            // every box the click opened.
            field<Button>(button).PerformClick();
        }

        string write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        string write_gz(string name, string text)
        {
            string path = Path.Combine(dir, name);
            // Disposing the GZipStream also disposes the file stream and writes the gzip trailer,
            // so the file is complete before the path is returned.
            using (GZipStream gz = new GZipStream(File.Create(path), CompressionMode.Compress))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                gz.Write(data, 0, data.Length);
            }
            return path;
        }

        static string read_gz(string path)
        {
            using (StreamReader reader = new StreamReader(new GZipStream(File.OpenRead(path), CompressionMode.Decompress)))
            {
                return reader.ReadToEnd();
            }
        }

        string write_list(string name, params string[] paths)
        {
            string path = Path.Combine(dir, name);
            // Each path is written on its own line, so the list holds one entry per line.
            File.WriteAllLines(path, paths, Sjis);
            return path;
        }

        [Test]
        public void Start_TakesItsIconFromTheEmbeddedResource()
        {
            // Icon has no value equality, so the test compares sizes with the resource icon.
            Icon icon = (Icon)new ComponentResourceManager(typeof(GZIPメイン)).GetObject("$this.Icon");
            Assert.IsNotNull(icon);
            Assert.AreEqual(icon.Size, form.Icon.Size);
        }

        [Test]
        public void Compress_MakesGzAndDeletesTheSourceWhenAsked()
        {
            string a = write("a.txt", "hello gzip\n");
            drop(a);
            field<CheckBox>("chksakujyo").Checked = true;
            click("btnasyuku");
            Assert.AreEqual("hello gzip\n", read_gz(a + ".gz"));
            Assert.IsFalse(File.Exists(a));
            CollectionAssert.AreEqual(new[] { DoneCaption }, captions);
        }

        [Test]
        public void Compress_UsesAPathTypedIntoTheBox()
        {
            string a = write("typed.txt", "typed");
            field<TextBox>("txtyomikomi").Text = a;
            click("btnasyuku");
            Assert.AreEqual("typed", read_gz(a + ".gz"));
        }

        [Test]
        public void Compress_WithNoFileChosen_ShowsErrorAndWritesNothing()
        {
            // The field is static, so a value left by an earlier test would outlive its form;
            // clearing it makes "no file chosen" real.
            typeof(GZIPメイン).GetField("yomikomi_name", Any).SetValue(null, null);
            click("btnasyuku");
            CollectionAssert.AreEqual(new[] { ErrorCaption }, captions);
            // An empty folder proves that nothing was written.
            CollectionAssert.IsEmpty(Directory.GetFileSystemEntries(dir));
        }

        [Test]
        public void Decompress_RestoresTheFile()
        {
            drop(write_gz("a.txt.gz", "restored\n"));
            click("btnkaitou");
            Assert.AreEqual("restored\n", File.ReadAllText(Path.Combine(dir, "a.txt")));
            CollectionAssert.AreEqual(new[] { DoneCaption }, captions);
        }

        [Test]
        public void Decompress_OfANonGzName_ShowsErrorAndWritesNothing()
        {
            drop(write("a.txt", "plain"));
            click("btnkaitou");
            // A name without .gz is expected to give two error boxes, and the folder must still
            // hold only the dropped file.
            CollectionAssert.AreEqual(new[] { ErrorCaption, ErrorCaption }, captions);
            Assert.AreEqual(1, Directory.GetFileSystemEntries(dir).Length);
        }

        [Test]
        public void Decompress_OfDataThatIsNotGzip_KeepsTheExistingFile()
        {
            string a = write("a.txt", "keep");
            // The .gz holds plain text, so decompression fails; the existing a.txt must keep its
            // text, and no third entry may appear.
            drop(write("a.txt.gz", "not gzip"));
            click("btnkaitou");
            CollectionAssert.AreEqual(new[] { ErrorCaption }, captions);
            Assert.AreEqual("keep", File.ReadAllText(a));
            Assert.AreEqual(2, Directory.GetFileSystemEntries(dir).Length);
        }

        [Test]
        public void Decompress_DropsOnlyTheFinalGzOfAnyCase()
        {
            // UP.GZ must become UP, and the source must still read back. x.gz.gz must become x.gz,
            // so only the last suffix is removed, whatever its case.
            string up = write_gz("UP.GZ", "upper");
            drop(up);
            click("btnkaitou");
            drop(write_gz("x.gz.gz", "inner"));
            click("btnkaitou");
            Assert.AreEqual("upper", File.ReadAllText(Path.Combine(dir, "UP")));
            Assert.AreEqual("upper", read_gz(up));
            Assert.AreEqual("inner", File.ReadAllText(Path.Combine(dir, "x.gz")));
            CollectionAssert.AreEqual(new[] { DoneCaption, DoneCaption }, captions);
        }

        [Test]
        public void ListCompress_CompressesEachShiftJisEntry()
        {
            string[] files = { write("a.txt", "A"), write("日本語.txt", "JA"), write("b.txt", "B") };
            field<CheckBox>("chklist").Checked = true;
            drop(write_list("list.txt", files));
            click("btnasyuku");
            Assert.AreEqual("A", read_gz(files[0] + ".gz"));
            Assert.AreEqual("JA", read_gz(files[1] + ".gz"));
            Assert.AreEqual("B", read_gz(files[2] + ".gz"));
            // Both labels must show 3 after three successful entries.
            Assert.AreEqual("3", field<Label>("lblsou").Text);
            Assert.AreEqual("3", field<Label>("lblatusu").Text);
            CollectionAssert.AreEqual(new[] { DoneCaption }, captions);
        }

        [Test]
        public void ListDecompress_SavesTheRestOfTheListAfterAFailure()
        {
            string one = write_gz("one.txt.gz", "1");
            // two is never created, so the second entry fails. After the error and the Yes to the
            // confirm, two and three must be saved to the failure list, and three is never
            // processed.
            string two = Path.Combine(dir, "two.txt.gz");
            string three = write_gz("three.txt.gz", "3");
            field<CheckBox>("chklist").Checked = true;
            drop(write_list("list.txt", one, two, three));
            click("btnkaitou");
            CollectionAssert.AreEqual(new[] { ErrorCaption, AskCaption }, captions);
            Assert.AreEqual("1", File.ReadAllText(Path.Combine(dir, "one.txt")));
            Assert.IsFalse(File.Exists(Path.Combine(dir, "three.txt")));
            Assert.AreEqual("1", field<Label>("lblatusu").Text);
            CollectionAssert.AreEqual(new[] { two, three },
                File.ReadAllLines(Path.Combine(dir, "じぃ～じっぷ異常終了リスト.txt"), Sjis));
        }

        [Test]
        public void ListCompress_OfTheLargestList_SavesEveryLine()
        {
            // 500000 paths to missing files check that no line is lost or cut short when a very
            // large list is saved; two errors and one confirm are expected.
            string[] lines = new string[500000];
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = Path.Combine(dir, "missing" + i);
            }
            field<CheckBox>("chklist").Checked = true;
            drop(write_list("list.txt", lines));
            click("btnasyuku");
            CollectionAssert.AreEqual(new[] { ErrorCaption, ErrorCaption, AskCaption }, captions);
            CollectionAssert.AreEqual(lines,
                File.ReadAllLines(Path.Combine(dir, "じぃ～じっぷ異常終了リスト.txt"), Sjis));
        }

        [Test]
        public void ListRun_AfterALongerList_UsesOnlyItsOwnLines()
        {
            // A second list of one line must not pick up leftover entries from the three-line list
            // before it. first[1].gz must stay absent, and both counts must be 1.
            string[] first = { write("a.txt", "A"), write("b.txt", "B"), write("c.txt", "C") };
            field<CheckBox>("chklist").Checked = true;
            drop(write_list("first.txt", first));
            click("btnasyuku");
            foreach (string path in first)
            {
                File.Delete(path + ".gz");
            }
            string d = write("d.txt", "D");
            drop(write_list("second.txt", d));
            click("btnasyuku");
            Assert.AreEqual("D", read_gz(d + ".gz"));
            Assert.IsFalse(File.Exists(first[1] + ".gz"));
            Assert.AreEqual("1", field<Label>("lblsou").Text);
            Assert.AreEqual("1", field<Label>("lblatusu").Text);
        }

        [Test]
        public void Drop_OfTwoFiles_UsesTheFirst()
        {
            string first = write("first.txt", "F");
            string second = write("second.txt", "S");
            // With two paths dropped, only the first must fill the box and be compressed.
            drop(first, second);
            Assert.AreEqual(first, field<TextBox>("txtyomikomi").Text);
            click("btnasyuku");
            Assert.AreEqual("F", read_gz(first + ".gz"));
            Assert.IsFalse(File.Exists(second + ".gz"));
        }
    }
}
