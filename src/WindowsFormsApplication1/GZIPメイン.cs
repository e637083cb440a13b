/*
 * A Windows Forms window that gzip-compresses a file to "name.gz" or decompresses a ".gz" file
 * back, either for one path or for every path listed line by line in a Shift_JIS text file. The
 * path comes from the text box, the open dialog or a dropped file, and all three store it in the
 * static yomikomi_name that both button handlers read. Each handler first locks the controls with
 * ilock_kaisi. In list mode it loads the list into the static Fdata array with read_file, then
 * runs asyuku_kaisi or kaitou_kaisi on each name and can delete each source after it succeeds. It
 * finishes with ilock_owari, which re-enables the controls and resets the shared counters and
 * flag. If list mode fails, the user can save the names from the failing one onward with
 * write_file.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// GZIPメインのクラスです。
    /// </summary>
    public class GZIPメイン : System.Windows.Forms.Form
    {
        //ON/OFFのフラグ
        //high/lowスイッチ用
        internal const byte ON = 1;
        /// <summary>
        /// These are the only two values listup_fg takes: ON is set when a list loop breaks, and
        /// OFF is set by ilock_owari.
        /// </summary>
        internal const byte OFF = 0;

        //異常終了時、リストダウン用
        internal const string listup_name = "じぃ～じっぷ異常終了リスト.txt";
        //内部で使うシーケンス変数
        static int i1 = 0;

        //圧縮数
        static int atucnt = 0;
        //削除数
        static int sakucnt = 0;
        //実行結果格納変数
        static int trb_fg = 0;
        //リスト用１行ごとの配列変数
        //リストに記載されるファイルの最大行に合わせる（＋終端のnull用に1つ）
        static string[] Fdata = new string[500001];
        //"コンテナに必要なデザイナ変数です。
        private System.ComponentModel.IContainer components = null;
        //異常終了時に継続してリストUPを続けるか判断用
        //1なら処理中のファイル行まで書き込んで終了
        private byte listup_fg;
        //GZIPメインよりオブジェクトCTRLがなくなるとき
        //ファイル参照先が押されたときでほしい
        static string yomikomi_name;


        /// <summary>
        ///  使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container-owned parts, so only the
            // base disposal may run.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the controls added to Controls in InitializeComponent.
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GZIPメイン));
            this.btnasyuku = new System.Windows.Forms.Button();
            this.txtyomikomi = new System.Windows.Forms.TextBox();
            this.btnhiraku = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.chksakujyo = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblatusu = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblsakusu = new System.Windows.Forms.Label();
            this.lblsou = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnkaitou = new System.Windows.Forms.Button();
            this.chklist = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // btnasyuku
            // 
            this.btnasyuku.Location = new System.Drawing.Point(12, 37);
            this.btnasyuku.Name = "btnasyuku";
            this.btnasyuku.Size = new System.Drawing.Size(94, 35);
            this.btnasyuku.TabIndex = 3;
            this.btnasyuku.Text = "圧　縮";
            this.btnasyuku.UseVisualStyleBackColor = true;
            this.btnasyuku.Click += new System.EventHandler(this.btnasyuku_Click);
            // 
            // txtyomikomi
            // 
            this.txtyomikomi.Location = new System.Drawing.Point(12, 12);
            this.txtyomikomi.Name = "txtyomikomi";
            this.txtyomikomi.Size = new System.Drawing.Size(167, 19);
            this.txtyomikomi.TabIndex = 1;
            this.txtyomikomi.TextChanged += new System.EventHandler(this.txtyomikomi_TextChanged);
            // 
            // btnhiraku
            // 
            this.btnhiraku.Location = new System.Drawing.Point(185, 12);
            this.btnhiraku.Name = "btnhiraku";
            this.btnhiraku.Size = new System.Drawing.Size(51, 19);
            this.btnhiraku.TabIndex = 2;
            this.btnhiraku.Text = "開く";
            this.btnhiraku.UseVisualStyleBackColor = true;
            this.btnhiraku.Click += new System.EventHandler(this.btnhiraku_Click);
            // 
            // chksakujyo
            // 
            this.chksakujyo.AutoSize = true;
            this.chksakujyo.Location = new System.Drawing.Point(12, 78);
            this.chksakujyo.Name = "chksakujyo";
            this.chksakujyo.Size = new System.Drawing.Size(158, 16);
            this.chksakujyo.TabIndex = 5;
            this.chksakujyo.Text = "圧縮・解凍後のファイル削除";
            this.chksakujyo.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(81, 129);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "圧縮ファイル数";
            // 
            // lblatusu
            // 
            this.lblatusu.AutoSize = true;
            this.lblatusu.Location = new System.Drawing.Point(114, 141);
            this.lblatusu.Name = "lblatusu";
            this.lblatusu.Size = new System.Drawing.Size(11, 12);
            this.lblatusu.TabIndex = 6;
            this.lblatusu.Text = "0";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(162, 129);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "削除ファイル数";
            // 
            // lblsakusu
            // 
            this.lblsakusu.AutoSize = true;
            this.lblsakusu.Location = new System.Drawing.Point(193, 141);
            this.lblsakusu.Name = "lblsakusu";
            this.lblsakusu.Size = new System.Drawing.Size(11, 12);
            this.lblsakusu.TabIndex = 8;
            this.lblsakusu.Text = "0";
            // 
            // lblsou
            // 
            this.lblsou.AutoSize = true;
            this.lblsou.Location = new System.Drawing.Point(39, 141);
            this.lblsou.Name = "lblsou";
            this.lblsou.Size = new System.Drawing.Size(11, 12);
            this.lblsou.TabIndex = 9;
            this.lblsou.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 129);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "総ファイル数";
            // 
            // btnkaitou
            // 
            this.btnkaitou.Location = new System.Drawing.Point(116, 37);
            this.btnkaitou.Name = "btnkaitou";
            this.btnkaitou.Size = new System.Drawing.Size(94, 35);
            this.btnkaitou.TabIndex = 4;
            this.btnkaitou.Text = "解　凍";
            this.btnkaitou.UseVisualStyleBackColor = true;
            this.btnkaitou.Click += new System.EventHandler(this.btnkaitou_Click);
            // 
            // chklist
            // 
            this.chklist.AutoSize = true;
            this.chklist.Location = new System.Drawing.Point(12, 100);
            this.chklist.Name = "chklist";
            this.chklist.Size = new System.Drawing.Size(202, 16);
            this.chklist.TabIndex = 6;
            this.chklist.Text = "読込ファイルはリスト　リスト圧縮・解凍";
            this.chklist.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(5, 170);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(233, 11);
            this.label4.TabIndex = 12;
            this.label4.Text = "CopyRight(C) ～Sample Works～. All Rights Reserved. ";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.linkLabel1.Location = new System.Drawing.Point(5, 184);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(176, 11);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://www.sampleworks.example/";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // GZIPメイン
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.ClientSize = new System.Drawing.Size(240, 198);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chklist);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblsou);
            this.Controls.Add(this.lblsakusu);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblatusu);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chksakujyo);
            this.Controls.Add(this.btnhiraku);
            this.Controls.Add(this.txtyomikomi);
            this.Controls.Add(this.btnkaitou);
            this.Controls.Add(this.btnasyuku);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GZIPメイン";
            this.Text = "じ～じっぷくん Ver1.02";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.GZIPメイン_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.GZIPメイン_DragEnter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These are the controls created and wired in InitializeComponent. ilock_kaisi disables
        /// btnasyuku, btnkaitou, chklist and chksakujyo during a run, but the text box and the
        /// form's drop handlers stay active.
        /// </summary>
        private System.Windows.Forms.Button btnasyuku;
        private System.Windows.Forms.TextBox txtyomikomi;
        private System.Windows.Forms.Button btnhiraku;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.CheckBox chksakujyo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblatusu;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblsakusu;
        private System.Windows.Forms.Label lblsou;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnkaitou;
        private System.Windows.Forms.CheckBox chklist;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabel1;

        #endregion 

        /// <summary>
        /// GZIPメインのデフォルトコンストラクタです。
        /// </summary>
        public GZIPメイン()
        {
            // コンポーネントの初期化
            InitializeComponent();
            // AllowDrop is already set in InitializeComponent, and it has to stay true for
            // DragEnter and DragDrop to be raised.
            this.AllowDrop = true;
        }

        /// <summary>
        ///   "開く..." ボタン処理
        /// </summary>
        /// <param name="sender">イベント元のオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void btnhiraku_Click(object sender, EventArgs e)
        {
            //参照オブジェクトの成形
            openFileDialog1.Filter = "すべてのファイル (*.*)|*.*";
            //普通に正しく select されたらtrue
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //リアルタイム反映用で使う
                txtyomikomi.Text = openFileDialog1.FileName;
                //メインメソッド用で使う
                yomikomi_name = openFileDialog1.FileName;
            }
        }

        /// <summary>
        ///   ファイル名テキストボックスの入力・編集をメインメソッド用に反映する
        /// </summary>
        /// <param name="sender">イベント元のオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void txtyomikomi_TextChanged(object sender, EventArgs e)
        {
            // Typed text is taken as is, with no trimming and no existence check; any problem with
            // the name only shows up when a button handler opens the file.
            yomikomi_name = txtyomikomi.Text;
        }

        /// <summary>
        ///  圧縮ボタンよりメインメソッド部
        /// </summary>
        /// <param name="sender">イベント元のオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void btnasyuku_Click(object sender, EventArgs e)
        {
            //ボタンとかのOFF処理
            ilock_kaisi("圧縮ファイル数");
            //内部類変数初期化
            trb_fg = 0;
            // i1 is shared with write_file. After a break it still holds the index of the failing
            // list entry, so it has to start at 0 for each run.
            i1 = 0;

            // When this is checked, yomikomi_name is treated as a list file with one path per
            // line. Otherwise it is compressed directly.
            if (this.chklist.Checked)
            {
                //特殊圧縮　リストファイルモード

                //「リスト」ファイル操作
                //ファイル存在チェック
                trb_fg = read_file(yomikomi_name, Fdata);
                // read_file returns 1 only when the list file does not exist, after showing its
                // own message, so the user then sees a second message in the else branch.
                if (trb_fg == 0)
                {
                    //リスト分の個数をMAXで回す　圧縮ファイル数 + 削除ファイル数
                    //終了判断条件
                    while (Fdata[i1] != null)
                    {
                        //Fdataはファイル名
                        trb_fg = asyuku_kaisi(Fdata[i1]);
                        // Breaking here leaves i1 on the failed entry and atucnt without it. For a
                        // list of a, b and c where b fails, atucnt is 1 and i1 is 1.
                        if (trb_fg != 0)
                        {
                            //異常終了　リストダウン
                            message_call("リスト圧縮 異常終了です(T_T)",
                                        "じ～じっぷくん えらぁ～");
                            //リストにDOWNするのでONにします
                            listup_fg = ON;
                            //ループを抜けます
                            break;
                        }
                        //加算直後
                        atucnt++;
                        //同期反映
                        lblatusu.Text = Convert.ToString(atucnt);

                        //再帰削除モードなら指定したファイルを消す
                        if (this.chksakujyo.Checked)
                        {
                            //エラーが発生するとダメだからここでトライキャッチ
                            try
                            {
                                //リストファイルに記載した元ファイルを削除する
                                File.Delete(Fdata[i1]);
                            }
                            catch
                            {
                                //削除処理に失敗したメッセージ
                                message_call("リスト圧縮 ファイル削除に失敗しました。",
                                    "じ～じっぷくん えらぁ～");
                                //メソッド戻り値、エラーの1にする
                                trb_fg = 1;
                                //にリストDOWNするのでフラグON
                                listup_fg = ON;
                                //ループを抜けます
                                break;
                            }
                            //加算直後
                            sakucnt++;
                            //同期反映
                            lblsakusu.Text = Convert.ToString(sakucnt);
                        }

                        //早く動きます
                        Application.DoEvents();
                        //再描画
                        this.Refresh();

                        // The index advances only after the entry was compressed and, if chosen,
                        // deleted, so a failed deletion also leaves i1 on that entry.
                        i1++;
                    }
                }
                else
                {
                    // listup_fg stays OFF on this path, so the save prompt below is skipped.
                    message_call("ファイル読み込みに失敗(T_T)",
                                 "じ～じっぷくん えらぁ～");
                }
            }
            else
            {
                //単独圧縮する
                trb_fg = asyuku_kaisi(yomikomi_name);
                // Single mode never sets listup_fg, so a failure here ends with this message and
                // no save prompt.
                if (trb_fg != 0)
                {
                    //異常終了
                    message_call("単純圧縮 異常終了です(T_T)",
                                "じ～じっぷくん えらぁ～");
                    //エラーの1にする
                    trb_fg = 1;
                }
                else
                {
                    //加算直後
                    atucnt = 1;
                    //再帰削除モードなら指定したファイルを消す
                    if (this.chksakujyo.Checked)
                    {
                        //エラーが発生するとダメだからここでトライキャッチ
                        try
                        {
                            //指定した削除
                            File.Delete(yomikomi_name);
                            //加算初期値
                            sakucnt = 1;
                        }
                        catch
                        {
                            //削除処理に失敗したメッセージ
                            message_call("単純圧縮 ファイル削除に失敗しました。",
                                        "じ～じっぷくん えらぁ～");
                            //メソッド戻り値、エラーの1にする
                            trb_fg = 1;
                        }
                    }
                }
            }
            //無事に処理完了したら
            if (trb_fg == 0)
            {
                //完了メッセージ
                MessageBox.Show("圧　縮　完　了^^v\r\n圧縮数 : " + atucnt
                    + "  削除ファイル数 : " + sakucnt, "じ～じっぷくん 完了メッセージ");
                //最前線表示
                Activate();
            }
            else
            {

                // The prompt appears only after a list loop broke. It offers to save the names
                // from Fdata[i1] onward; in the a, b, c example that is b and c.
                if (listup_fg == ON)
                {
                    //Highメッセージ
                    if (MessageBox.Show("異常までのリストを保存しますか？",
                    "じ～じっぷくん 確認メッセージ", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        //リストダウンファイルをつくる
                        trb_fg = write_file(listup_name, Fdata, i1);
                        // write_file has already shown its own message on failure, so a failed
                        // save shows two messages.
                        if (trb_fg != 0)
                        {
                            message_call("異常までのリストファイル作成に失敗しました。",
                            "じ～じっぷくん えらぁ～");
                        }
                    }
                }

            }
            //ロック解除
            this.ilock_owari();
        }

        /// <summary>
        ///  解凍ボタンよりメインメソッド部
        /// </summary>
        /// <param name="sender">イベント元のオブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void btnkaitou_Click(object sender, EventArgs e)
        {
            //ボタンとか操作系無効化
            ilock_kaisi("解凍ファイル数");
            //内部類変数初期化
            trb_fg = 0;
            // This is the same reset as in the compression handler. atucnt counts decompressed
            // files here, and ilock_kaisi relabels its caption to match.
            i1 = 0;

            // List mode walks Fdata in the same way as compression, with kaitou_kaisi applied to
            // each entry.
            if (this.chklist.Checked)
            {
                //特殊解凍　リストファイルモード

                //「リスト」ファイル操作
                //ファイル存在チェック
                trb_fg = read_file(yomikomi_name, Fdata);
                // On failure read_file has already reported the missing list file, and the else
                // branch reports again.
                if (trb_fg == 0)
                {
                    //終了判断条件
                    while (Fdata[i1] != null)
                    {
                        //Fdataはファイル名
                        trb_fg = kaitou_kaisi(Fdata[i1]);
                        // kaitou_kaisi may already have shown a message about a non-gzip name, so
                        // this message can follow it.
                        if (trb_fg != 0)
                        {
                            //異常終了
                            message_call("リスト解凍 異常終了です(T_T)",
                            "じ～じっぷくん えらぁ～");
                            //リストにDOWNするのでONにします
                            listup_fg = ON;
                            // i1 is left on the failing entry for write_file, in the same way as
                            // in compression.
                            break;
                        }
                        //加算直後
                        atucnt++;
                        //同期反映
                        lblatusu.Text = Convert.ToString(atucnt);

                        // When deletion is chosen, the ".gz" entry itself is deleted only after
                        // the decompressed file is in place.
                        if (this.chksakujyo.Checked)
                        {
                            //再帰削除モードなら指定したファイルを消す
                            //エラーが発生するとダメだからここでトライキャッチ
                            try
                            {
                                //リストファイルに記載した元ファイルを削除する
                                File.Delete(Fdata[i1]);
                            }
                            catch
                            {
                                //削除処理に失敗したメッセージ
                                message_call("ファイル削除に失敗しました。",
                                            "じ～じっぷくん えらぁ～");
                                //メソッド戻り値、エラーの1にする
                                trb_fg = 1;
                                //リストにDOWNするのでONにします
                                listup_fg = ON;
                                //ループを抜けます
                                break;
                            }
                            //加算直後
                            sakucnt++;
                            //同期反映
                            lblsakusu.Text = Convert.ToString(sakucnt);
                        }

                        //早く動きます
                        Application.DoEvents();
                        //再描画
                        this.Refresh();

                        // i1 advances only after success, and after deletion when that is chosen.
                        i1++;
                    }
                }
                else
                {
                    // No save prompt follows, because listup_fg is still OFF.
                    message_call("ファイル読み込みに失敗(T_T)",
                                 "じ～じっぷくん えらぁ～");
                }
            }
            else
            {
                //単独解凍する
                trb_fg = kaitou_kaisi(yomikomi_name);
                // Single mode leaves listup_fg OFF, so an error only shows messages.
                if (trb_fg != 0)
                {
                    //エラーメッセージ
                    message_call("単純解凍 異常終了です(T_T)",
                                        "じ～じっぷくん えらぁ～");
                }
                else
                {
                    //加算直後
                    atucnt = 1;
                    //再帰削除モードなら指定したファイルを消す
                    if (this.chksakujyo.Checked)
                    {
                        //エラーが発生するとダメだからここでトライキャッチ
                        try
                        {
                            //指定した削除
                            File.Delete(yomikomi_name);
                            //加算初期値
                            sakucnt = 1;
                        }
                        catch
                        {
                            //削除処理に失敗したメッセージ
                            message_call("単純解凍 ファイル削除に失敗しました。",
                                        "じ～じっぷくん えらぁ～");
                            //メソッド戻り値、エラーの1にする
                            trb_fg = 1;
                        }
                    }
                }
            }
            // On success both counts are shown; they are reset afterwards by ilock_owari.
            if (trb_fg == 0)
            {
                //完了メッセージ
                MessageBox.Show("解　凍　完　了^^v\r\n解凍数 : " + atucnt
                    + "  削除ファイル数 : " + sakucnt, "じ～じっぷくん 完了メッセージ");
                //最前線表示
                Activate();
            }
            else
            {
                // The remaining-list prompt appears only when a list loop broke.
                if (listup_fg == ON)
                {
                    //Highメッセージ
                    if (MessageBox.Show("異常までのリストを保存しますか？",
                    "じ～じっぷくん 確認メッセージ", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        //リストダウンファイルをつくる
                        trb_fg = write_file(listup_name, Fdata, i1);
                        // A failed save shows write_file's message and then this one.
                        if (trb_fg != 0)
                        {
                            message_call("異常までのリストファイル作成に失敗しました。",
                            "じ～じっぷくん えらぁ～");
                        }
                    }
                }
            }
            //ロック解除
            this.ilock_owari();
        }
        /// <summary>
        /// 圧縮実行用メソッド
        /// </summary>
        /// <param name="name1">入力されたファイル名</param>
        private int asyuku_kaisi(string name1)
        {
            //リスト内のファイルを順番に圧縮するため引数で渡されたファイル名
            string tuisekisaki_name = name1;
            //圧縮後のファイル名作成
            //ファイル名.拡張子.gz
            string zipname = tuisekisaki_name + ".gz";

            //転送バイト一時格納用
            int len;
            //転送用バッファ
            byte[] Fdata1 = new byte[1024];
            //用心しとこ
            try
            {
                // The input is opened first, so a missing or null name throws before the ".gz"
                // file is created. Disposal runs in reverse order: the GZipStream is closed first
                // and writes its trailer into fswrite, and only then are fswrite and fsread
                // closed.
                using (FileStream fsread = new FileStream(tuisekisaki_name,
                        FileMode.Open, FileAccess.Read))
                using (FileStream fswrite = new FileStream(zipname, FileMode.Create))
                using (GZipStream gz_fs = new GZipStream(fswrite, CompressionMode.Compress))
                {
                    //読めなくなるまで1024バイトずつやる
                    while ((len = fsread.Read(Fdata1, 0, Fdata1.Length)) > 0)
                    {
                        //どんどん書く
                        gz_fs.Write(Fdata1, 0, len);
                    }
                }
            }
            //エラー終了時
            catch
            {
                // Any exception, including an unreadable input or an output that cannot be
                // created, becomes 1 and is reported by the caller.
                return 1;
            }
            //終わったよ
            return 0;
        }

        /// <summary>
        /// 解凍実行用メソッド
        /// </summary>
        /// <param name="name1">入力されたファイル名</param>
        private int kaitou_kaisi(string name1)
        {
            //ファイル未指定なら異常終了
            if (name1 == null)
            {
                // A null name returns before Substring is reached, which would throw on null.
                return 1;
            }
            // The output name is the input less its last three characters, the ".gz" (any case)
            // that the check below requires, e.g. "a.gz.gz" becomes "a.gz" and "UP.GZ" becomes "UP".
            string tuisekisaki_name = name1;
            //解凍後のファイル名作成
            string kaitouname = name1.Substring(0, Math.Max(0, name1.Length - 3));
            //解凍中は同じフォルダの一時ファイルに書く
            string ichiji_name = kaitouname + "." + Path.GetRandomFileName();

            //拡張子チェック
            if (!tuisekisaki_name.ToLower().EndsWith(".gz"))
            {
                // This message comes from the method itself, and the caller adds its own failure
                // message after it.
                message_call("解凍指定ファイルがGzip形式ではありません(T_T)",
                "じ～じっぷくん えらぁ～");
                // Names rejected here never reach the file system, so no temporary file is
                // created.
                return 1;
            }

            //なんちゃら読みこみ
            int len;
            //転送用バッファ
            byte[] Fdata1 = new byte[1024];
            //用心しとこ
            try
            {
                // Data that is not valid gzip throws from Read inside the loop, and the catch
                // below turns that into 1; an existing output file is replaced only after the
                // whole input has been read.
                using (FileStream fsread = new FileStream(tuisekisaki_name,
                           FileMode.Open, FileAccess.Read))
                using (GZipStream gz_fs = new GZipStream(fsread, CompressionMode.Decompress))
                using (FileStream fswrite = new FileStream(ichiji_name, FileMode.Create))
                {

                    //読み込んでしまおう
                    //読めなくなるまで1024バイトずつやる
                    while ((len = gz_fs.Read(Fdata1, 0, Fdata1.Length)) > 0)
                    {
                        //書き込んじゃって
                        fswrite.Write(Fdata1, 0, len);
                    }
                }
                //最後まで解凍できたら解凍後のファイル名に置き換える
                File.Delete(kaitouname);
                // File.Move does not overwrite an existing target, so the earlier File.Delete
                // clears the way; File.Delete does nothing when no file with that name exists.
                File.Move(ichiji_name, kaitouname);
            }
            //エラー終了時
            catch
            {
                //途中までの一時ファイルは消す
                if (File.Exists(ichiji_name))
                {
                    // This removes a partly written temporary file so that a failed run leaves no
                    // stray file next to the input.
                    File.Delete(ichiji_name);
                }
                // The caller sees the same 1 for every failure, whether the data was not gzip, the
                // input could not be read or the rename failed.
                return 1;
            }
            // 0 means the decompressed data now sits under the name without ".gz" and the
            // temporary file has been renamed away.
            return 0;
        }
        //ファイル1行取り出し
        //リストを読み込みをするメソッド
        //戻り値byte
        private byte read_file(string file_name, string[] hairetu)
        {
            //読み込み
            int cnt2 = 0;
            // cnt1 and cnt2 both start at 0 and are set to the same value after each line, so the
            // equality test always holds and each line is stored at the next index.
            int cnt1 = 0;
            //値を読み込んで、配列に格納するメソッド
            bool filechk;
            string read1;

            // File.Exists returns false for a null or empty name, so an unset path also ends here.
            filechk = File.Exists(file_name);
            if (!filechk)
            {
                //異常
                MessageBox.Show("読み込みファイルがありません。", "じ～じっぷくん えらぁ～");
                // 1 is the only failure value, and the caller adds its own message on top of this
                // one.
                return 1;
            }
            // Lines are decoded as Shift_JIS and stored as read, with no trimming.
            StreamReader readFile = new StreamReader(file_name, Encoding.GetEncoding("Shift_JIS"));

            //ファイルが読める限り回して分配する
            while ((read1 = readFile.ReadLine()) != null)
            {
                // Because the two counters are always equal, every line is stored.
                if (cnt2 == cnt1)
                {
                    //左のシーケンスと比較させて格納
                    hairetu[cnt1] = read1;
                }
                // After each line both counters equal the number of lines read so far; that count
                // is also the next free index.
                cnt1 = cnt2 = cnt2 + 1;
                // The total label is updated for each line, so it shows the size of the list as it
                // loads.
                lblsou.Text = Convert.ToString(cnt1);

                //パフォーマンスのために限界を決めておきます
                if (cnt2 >= 500000)
                {
                    // At 500000 lines reading stops, the remaining lines are ignored and 0 is
                    // still returned. The last index written is 499999; slot 500000 stays null and
                    // ends the loops that walk the array.
                    MessageBox.Show("読み込み最大行を超えました\n最大行数 500000行",
                                 "じ～じっぷくん えらぁ～");
                    //抜ける
                    break;
                }
            }
            //前のリストの残り行を消す
            Array.Clear(hairetu, cnt1, hairetu.Length - cnt1);
            //作り直し
            cnt1 = 0;
            // The counters are local, so resetting them has no effect after the method returns.
            cnt2 = 0;
            //ファイルを閉じます
            readFile.Close();
            // 0 is returned whenever the file existed, even when lines were cut off. For example,
            // a 4-line list read after a 10-line one leaves indices 4 to 500000 null, so the
            // walking loops stop after the fourth name.
            return 0;
        }

        /// <summary>
        /// リストダウンするメソッド
        /// </summary>
        /// <param name="file_name">出力ファイル名</param>
        /// <param name="hairetu">ファイル名の配列</param>
        /// <param name="cnt1">書き出しを始める行</param>
        public int write_file(string file_name, string[] hairetu, int cnt1)
        {
            //約束シーケンス
            int cnt2 = cnt1;

            // Any failure to create or write the output is caught and turned into 1.
            try
            {
                // With append set to false an existing list file is overwritten. The relative
                // listup_name resolves against the current directory.
                using (StreamWriter buncyo =
                        new StreamWriter(file_name, false, Encoding.GetEncoding("Shift_JIS")))
                {
                    //詰め込み最大のマジック500000行いっぱい入っているやつの行まで
                    //あらかじめ予測を入ってる
                    //詰めれるだけを書き込む
                    while (hairetu[cnt2] != null)
                    {
                        // Names are written in list order from the starting index up to the first
                        // null, one per line in Shift_JIS, so the saved file can be loaded again
                        // as a list.
                        buncyo.WriteLine(hairetu[cnt2]);
                        // The walk stops at the first null, at the latest at slot 500000, which
                        // read_file always leaves null.
                        cnt2++;
                    }
                    //トイレ閉める
                    buncyo.Close();
                }
            }
            catch
            {
                // This message is shown before returning, so the caller's own failure message
                // follows it.
                message_call("異常までのリストファイルが\r\n書き込める状態ではありません。",
                    "じ～じっぷくん えらぁ～");
                // The caller treats any nonzero value as failure.
                return 1;
            }
            // 0 means every remaining name was written.
            return 0;
        }

        /// <summary>
        ///   メッセージボックス表示用
        /// </summary>
        /// <param name="mess1">メッセージ本文</param>
        /// <param name="title1">メッセージタイトル</param>
        private void message_call(string mess1, string title1)
        {
            // The box is modal, so the current run pauses until the user closes it.
            MessageBox.Show(mess1, title1);
            //正面に表示する
            Activate();
        }

        /// <summary>
        ///   起動時のボタンとかオフ
        /// </summary>
        /// <param name="txt_name">起動ボタンに合わせて名前変える</param>
        private void ilock_kaisi(string txt_name)
        {
            // Disabling the four controls keeps the buttons from starting a second run while
            // Application.DoEvents processes input during a list loop.
            btnasyuku.Enabled = false;
            btnkaitou.Enabled = false;
            chklist.Enabled = false;
            chksakujyo.Enabled = false;
            // The caption of the first counter is switched so the shared atucnt reads as either a
            // compression count or a decompression count.
            label1.Text = txt_name;
            // All three counters are cleared on screen at the start of each run; only the total is
            // filled in later, by read_file.
            lblsou.Text = "0";
            lblatusu.Text = "0";
            lblsakusu.Text = "0";
        }

        /// <summary>
        ///   処理末のボタンとかオン
        /// </summary>
        private void ilock_owari()
        {
            // These are the same four controls that ilock_kaisi disabled.
            btnasyuku.Enabled = true;
            btnkaitou.Enabled = true;
            chklist.Enabled = true;
            chksakujyo.Enabled = true;
            //正面に表示する
            Activate();

            //after処理変数を初期値にしときます
            i1 = 0;
            // atucnt and sakucnt are static and are read by the completion messages. Resetting
            // them here, after those messages, makes the next run count from 0.
            atucnt = 0;
            // The single-file paths set sakucnt to 1 directly, and this reset makes 0 the default
            // when no file is deleted.
            sakucnt = 0;
            // Returning listup_fg to OFF keeps a later single-file failure from offering the list
            // save.
            listup_fg = OFF;
        }

        /// <summary>
        /// GZIPメインのドラッグ処理です。
        /// </summary>
        /// <param name="sender">イベント元のオブジェクトです。</param>
        /// <param name="e">イベント情報です。</param>
        private void GZIPメイン_DragEnter(object sender, DragEventArgs e)
        {
            // ファイル(FileDrop形式)の場合だけを受け付ける
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ファイルのコピー操作 (カーソルの変更)を許可する
                e.Effect = DragDropEffects.All;
                // Any file drop is accepted here; whether the file can be used is only checked
                // when a button runs.
                return;
            }
            // 拒否する
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// GZIPメインのドラッグ＆ドロップ処理です。
        /// </summary>
        /// <param name="sender">イベント元のオブジェクトです。</param>
        /// <param name="e">イベント情報です。</param>
        private void GZIPメイン_DragDrop(object sender, DragEventArgs e)
        {
            //ドロップされたファイルの先頭を使う
            string[] s = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Only the first dropped path is used. Setting Text fires TextChanged, which already
            // copies it into yomikomi_name.
            txtyomikomi.Text = s[0];
            //中で使う変数
            yomikomi_name = txtyomikomi.Text;
        }

        /// <summary>
        /// リンク先のｗｅｂページへ飛べます
        /// </summary>
        /// <param name="sender">アタッチされたオブジェクト</param>
        /// <param name="e">arg</param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The label text is handed to the shell, which opens it with the default handler.
                System.Diagnostics.Process.Start(this.linkLabel1.Text);
            }
            catch
            {
                // If starting it throws, the click silently does nothing.
                return;
            }
        }
    }
}
