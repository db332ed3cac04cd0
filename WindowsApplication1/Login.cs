/*
 * Lets the user pick one of two ways to start the main window, then opens Form1 and hides itself.
 * The two engine radio buttons swap between two overlapping panels. The database path tests the
 * typed server and credentials with a SqlClient connection, stores them through DBConfig, builds
 * an XML file through DBToDBXml and then opens Form1. The modeling path takes an XML file path
 * from a file dialog and converts it through PDToDbXml before opening Form1.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using BLL;

namespace WindowsApplication1
{
    /// <summary>
    /// Login 的摘要说明。
    /// </summary>
    public class Login : System.Windows.Forms.Form
    {
       
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbSQL2000;
        private System.Windows.Forms.RadioButton rbSQL2005;
        private System.Windows.Forms.RadioButton rbMySql;
        private System.Windows.Forms.RadioButton rbSybase;
        private System.Windows.Forms.RadioButton rbDB2;
        private System.Windows.Forms.RadioButton rboracle9i;
        /// <summary>
        /// Occupies the same area as pUML; the engine radio handlers show one panel and hide the
        /// other.
        /// </summary>
        private System.Windows.Forms.Panel pDataBase;
        private System.Windows.Forms.TextBox tbDatabase;
        private System.Windows.Forms.TextBox tbUserName;
        private System.Windows.Forms.TextBox tbUserPWD;
        private System.Windows.Forms.RadioButton rbAccess;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rbPowerDesigner;
        private System.Windows.Forms.RadioButton rbRationalRose;
        private System.Windows.Forms.RadioButton rbVisio;
        private System.Windows.Forms.Panel pUML;
        private System.Windows.Forms.TextBox tbLoadFile;
        /// <summary>
        /// Its FileName is copied into tbLoadFile, which is the path btnUMLLogin_Click reads.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofdLoadFile;
        private System.Windows.Forms.Button btnLoadFile;
        private System.Windows.Forms.Button btnUMLLogin;
        private System.Windows.Forms.RadioButton rbUML;
        private System.Windows.Forms.RadioButton rbDataBase;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button btnDataBaseLogin;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent creates every control and wires the event handlers, so it must run
        /// before any handler can fire.
        /// </summary>
        public Login()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // True when called through Dispose(); only then are the designer components released.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pDataBase = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.btnDataBaseLogin = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbAccess = new System.Windows.Forms.RadioButton();
            this.rboracle9i = new System.Windows.Forms.RadioButton();
            this.rbDB2 = new System.Windows.Forms.RadioButton();
            this.rbSybase = new System.Windows.Forms.RadioButton();
            this.rbMySql = new System.Windows.Forms.RadioButton();
            this.rbSQL2005 = new System.Windows.Forms.RadioButton();
            this.rbSQL2000 = new System.Windows.Forms.RadioButton();
            this.tbUserPWD = new System.Windows.Forms.TextBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.tbDatabase = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pUML = new System.Windows.Forms.Panel();
            this.btnUMLLogin = new System.Windows.Forms.Button();
            this.btnLoadFile = new System.Windows.Forms.Button();
            this.tbLoadFile = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbVisio = new System.Windows.Forms.RadioButton();
            this.rbRationalRose = new System.Windows.Forms.RadioButton();
            this.rbPowerDesigner = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbDataBase = new System.Windows.Forms.RadioButton();
            this.rbUML = new System.Windows.Forms.RadioButton();
            this.ofdLoadFile = new System.Windows.Forms.OpenFileDialog();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pDataBase.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.pUML.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pDataBase
            // 
            this.pDataBase.Controls.Add(this.label7);
            this.pDataBase.Controls.Add(this.label4);
            this.pDataBase.Controls.Add(this.btnDataBaseLogin);
            this.pDataBase.Controls.Add(this.groupBox2);
            this.pDataBase.Controls.Add(this.tbUserPWD);
            this.pDataBase.Controls.Add(this.tbUserName);
            this.pDataBase.Controls.Add(this.tbDatabase);
            this.pDataBase.Controls.Add(this.label3);
            this.pDataBase.Controls.Add(this.label2);
            this.pDataBase.Controls.Add(this.label1);
            this.pDataBase.Location = new System.Drawing.Point(16, 64);
            this.pDataBase.Name = "pDataBase";
            this.pDataBase.Size = new System.Drawing.Size(328, 176);
            this.pDataBase.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(232, 184);
            this.label4.Name = "label4";
            this.label4.TabIndex = 8;
            this.label4.Text = "label4";
            // 
            // btnDataBaseLogin
            // 
            this.btnDataBaseLogin.Location = new System.Drawing.Point(224, 144);
            this.btnDataBaseLogin.Name = "btnDataBaseLogin";
            this.btnDataBaseLogin.TabIndex = 7;
            this.btnDataBaseLogin.Text = "登 录";
            this.btnDataBaseLogin.Click += new System.EventHandler(this.btnDataBaseLogin_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbAccess);
            this.groupBox2.Controls.Add(this.rboracle9i);
            this.groupBox2.Controls.Add(this.rbDB2);
            this.groupBox2.Controls.Add(this.rbSybase);
            this.groupBox2.Controls.Add(this.rbMySql);
            this.groupBox2.Controls.Add(this.rbSQL2005);
            this.groupBox2.Controls.Add(this.rbSQL2000);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(312, 64);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "数据库";
            // 
            // rbAccess
            // 
            this.rbAccess.Enabled = false;
            this.rbAccess.Location = new System.Drawing.Point(160, 32);
            this.rbAccess.Name = "rbAccess";
            this.rbAccess.TabIndex = 6;
            this.rbAccess.Text = "access";
            this.rbAccess.CheckedChanged += new System.EventHandler(this.rbAccess_CheckedChanged);
            // 
            // rboracle9i
            // 
            this.rboracle9i.Enabled = false;
            this.rboracle9i.Location = new System.Drawing.Point(16, 32);
            this.rboracle9i.Name = "rboracle9i";
            this.rboracle9i.Size = new System.Drawing.Size(72, 24);
            this.rboracle9i.TabIndex = 5;
            this.rboracle9i.Text = "oracle9i";
            // 
            // rbDB2
            // 
            this.rbDB2.Enabled = false;
            this.rbDB2.Location = new System.Drawing.Point(88, 32);
            this.rbDB2.Name = "rbDB2";
            this.rbDB2.Size = new System.Drawing.Size(56, 24);
            this.rbDB2.TabIndex = 4;
            this.rbDB2.Text = "db2";
            // 
            // rbSybase
            // 
            this.rbSybase.Enabled = false;
            this.rbSybase.Location = new System.Drawing.Point(240, 16);
            this.rbSybase.Name = "rbSybase";
            this.rbSybase.Size = new System.Drawing.Size(64, 24);
            this.rbSybase.TabIndex = 3;
            this.rbSybase.Text = "sybase";
            // 
            // rbMySql
            // 
            this.rbMySql.Enabled = false;
            this.rbMySql.Location = new System.Drawing.Point(160, 16);
            this.rbMySql.Name = "rbMySql";
            this.rbMySql.Size = new System.Drawing.Size(56, 24);
            this.rbMySql.TabIndex = 2;
            this.rbMySql.Text = "mysql";
            // 
            // rbSQL2005
            // 
            this.rbSQL2005.Enabled = false;
            this.rbSQL2005.Location = new System.Drawing.Point(88, 16);
            this.rbSQL2005.Name = "rbSQL2005";
            this.rbSQL2005.Size = new System.Drawing.Size(72, 24);
            this.rbSQL2005.TabIndex = 1;
            this.rbSQL2005.Text = "sql2005";
            // 
            // rbSQL2000
            // 
            this.rbSQL2000.Checked = true;
            this.rbSQL2000.Location = new System.Drawing.Point(16, 16);
            this.rbSQL2000.Name = "rbSQL2000";
            this.rbSQL2000.Size = new System.Drawing.Size(80, 24);
            this.rbSQL2000.TabIndex = 0;
            this.rbSQL2000.TabStop = true;
            this.rbSQL2000.Text = "sql2000";
            // 
            // tbUserPWD
            // 
            this.tbUserPWD.Location = new System.Drawing.Point(80, 144);
            this.tbUserPWD.Name = "tbUserPWD";
            this.tbUserPWD.TabIndex = 5;
            this.tbUserPWD.Text = "";
            // 
            // tbUserName
            // 
            this.tbUserName.Location = new System.Drawing.Point(80, 120);
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.TabIndex = 4;
            this.tbUserName.Text = "";
            // 
            // tbDatabase
            // 
            this.tbDatabase.Location = new System.Drawing.Point(80, 96);
            this.tbDatabase.Name = "tbDatabase";
            this.tbDatabase.Size = new System.Drawing.Size(200, 21);
            this.tbDatabase.TabIndex = 3;
            this.tbDatabase.Text = "";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(24, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "密  码：";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(24, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "用户名：";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 96);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "数据库：";
            // 
            // pUML
            // 
            this.pUML.Controls.Add(this.label6);
            this.pUML.Controls.Add(this.btnUMLLogin);
            this.pUML.Controls.Add(this.btnLoadFile);
            this.pUML.Controls.Add(this.tbLoadFile);
            this.pUML.Controls.Add(this.groupBox3);
            this.pUML.Location = new System.Drawing.Point(-8, 64);
            this.pUML.Name = "pUML";
            this.pUML.Size = new System.Drawing.Size(376, 168);
            this.pUML.TabIndex = 8;
            this.pUML.Visible = false;
            this.pUML.Paint += new System.Windows.Forms.PaintEventHandler(this.pUML_Paint);
            // 
            // btnUMLLogin
            // 
            this.btnUMLLogin.Location = new System.Drawing.Point(152, 136);
            this.btnUMLLogin.Name = "btnUMLLogin";
            this.btnUMLLogin.TabIndex = 3;
            this.btnUMLLogin.Text = "登 录";
            this.btnUMLLogin.Click += new System.EventHandler(this.btnUMLLogin_Click);
            // 
            // btnLoadFile
            // 
            this.btnLoadFile.Location = new System.Drawing.Point(272, 96);
            this.btnLoadFile.Name = "btnLoadFile";
            this.btnLoadFile.Size = new System.Drawing.Size(80, 23);
            this.btnLoadFile.TabIndex = 2;
            this.btnLoadFile.Text = "选择xml文件";
            this.btnLoadFile.Click += new System.EventHandler(this.btnLoadFile_Click);
            // 
            // tbLoadFile
            // 
            this.tbLoadFile.Location = new System.Drawing.Point(40, 96);
            this.tbLoadFile.Name = "tbLoadFile";
            this.tbLoadFile.Size = new System.Drawing.Size(224, 21);
            this.tbLoadFile.TabIndex = 1;
            this.tbLoadFile.Text = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rbVisio);
            this.groupBox3.Controls.Add(this.rbRationalRose);
            this.groupBox3.Controls.Add(this.rbPowerDesigner);
            this.groupBox3.Location = new System.Drawing.Point(32, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(312, 64);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "建模工具";
            // 
            // rbVisio
            // 
            this.rbVisio.Enabled = false;
            this.rbVisio.Location = new System.Drawing.Point(232, 16);
            this.rbVisio.Name = "rbVisio";
            this.rbVisio.Size = new System.Drawing.Size(64, 24);
            this.rbVisio.TabIndex = 2;
            this.rbVisio.Text = "Visio";
            // 
            // rbRationalRose
            // 
            this.rbRationalRose.Enabled = false;
            this.rbRationalRose.Location = new System.Drawing.Point(128, 16);
            this.rbRationalRose.Name = "rbRationalRose";
            this.rbRationalRose.TabIndex = 1;
            this.rbRationalRose.Text = "rational rose";
            // 
            // rbPowerDesigner
            // 
            this.rbPowerDesigner.Checked = true;
            this.rbPowerDesigner.Location = new System.Drawing.Point(16, 16);
            this.rbPowerDesigner.Name = "rbPowerDesigner";
            this.rbPowerDesigner.Size = new System.Drawing.Size(112, 24);
            this.rbPowerDesigner.TabIndex = 0;
            this.rbPowerDesigner.TabStop = true;
            this.rbPowerDesigner.Text = "power designer ";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbDataBase);
            this.groupBox1.Controls.Add(this.rbUML);
            this.groupBox1.Location = new System.Drawing.Point(24, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 48);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "引擎选择";
            // 
            // rbDataBase
            // 
            this.rbDataBase.Checked = true;
            this.rbDataBase.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbDataBase.Location = new System.Drawing.Point(32, 16);
            this.rbDataBase.Name = "rbDataBase";
            this.rbDataBase.TabIndex = 1;
            this.rbDataBase.TabStop = true;
            this.rbDataBase.Text = "数据库引擎";
            this.rbDataBase.CheckedChanged += new System.EventHandler(this.rbDataBase_CheckedChanged);
            // 
            // rbUML
            // 
            this.rbUML.Location = new System.Drawing.Point(176, 16);
            this.rbUML.Name = "rbUML";
            this.rbUML.TabIndex = 0;
            this.rbUML.Text = "建模工具引擎";
            this.rbUML.CheckedChanged += new System.EventHandler(this.rbUML_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(56, 240);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(248, 24);
            this.label5.TabIndex = 9;
            this.label5.Text = "Copyright:2006-10-20 devteam                                 Contact: QQ 1" +
                "000000 devteam@mail.example";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.Red;
            this.label6.Location = new System.Drawing.Point(32, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(288, 23);
            this.label6.TabIndex = 4;
            this.label6.Text = "(注意：目前只支持PowerDesigner的xml文件格式)";
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(64, 80);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(232, 16);
            this.label7.TabIndex = 9;
            this.label7.Text = "(注意：目前只支持sql200)";
            // 
            // Login
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(376, 269);
            this.Controls.Add(this.pDataBase);
            this.Controls.Add(this.pUML);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.groupBox1);
            this.Menu = this.mainMenu1;
            this.Name = "Login";
            this.Text = "Login";
            this.Load += new System.EventHandler(this.Login_Load);
            this.pDataBase.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.pUML.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void rbAccess_CheckedChanged(object sender, System.EventArgs e)
        {
        
        }

        private void pUML_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        
        }

        private void btnLoadFile_Click(object sender, System.EventArgs e)
        {
            // The dialog result is not checked; whatever FileName holds afterwards goes into the
            // text box.
            ofdLoadFile.ShowDialog();
            tbLoadFile.Text=ofdLoadFile.FileName;
        }

        private void rbUML_CheckedChanged(object sender, System.EventArgs e)
        {
            // Does not read Checked, so it runs the same whether rbUML gained or lost the check.
            // Switching buttons inside groupBox1 raises both engine handlers.
            pDataBase.Hide();
            pUML.Show();
        }

        private void rbDataBase_CheckedChanged(object sender, System.EventArgs e)
        {
            pUML.Hide();
            pDataBase.Show();
        }

        private void Login_Load(object sender, System.EventArgs e)
        {
           // Matches the default rbDataBase selection; pUML stays hidden from InitializeComponent.
           pDataBase.Visible=true;
        }

          /// <summary>
          /// Called from btnDataBaseLogin_Click only after the test connection and the config write
          /// have succeeded.
          /// </summary>
          public void   WriteXml()
        {
            DBToDBXml xml=new DBToDBXml();
            xml.WriteToDBXml();
        }

        /// <summary>
        /// A failure of the test connection shows the bad-credentials message; a failure after it
        /// (writing the config, WriteXml or opening Form1) shows its own message. The main window
        /// opens only after every step succeeds.
        /// </summary>
        private void btnDataBaseLogin_Click(object sender, System.EventArgs e)
        {
            // Splits failures into two phases so the catch block can pick its message.
            bool connected=false;
            try
            {
                // tbDatabase supplies the data source (the server), not a catalog. No catalog is
                // set, so the login's default database is used.
                SqlConnectionStringBuilder builder=new SqlConnectionStringBuilder();
                builder.DataSource=tbDatabase.Text;
                builder.UserID=tbUserName.Text;
                builder.Password=tbUserPWD.Text;
                string Connstr=builder.ConnectionString;
                SqlConnection conn=new SqlConnection(Connstr);
                // The connection is opened and closed only to check the credentials; it is not
                // kept. If Open throws, connected stays false.
                conn.Open();
                conn.Close();
                connected=true;
               
                DBConfig dbconfig=new DBConfig();
                // Stores the same three values that just passed the test.
                dbconfig.CreateDBConfigXml(tbDatabase.Text,tbUserName.Text,tbUserPWD.Text);
                WriteXml();
                Form1 form1=new Form1();
                // The login form is hidden, not closed, so it stays in memory while Form1 runs.
                this.Hide();
                form1.Show();

            }
            catch (Exception ex)
            {     
                // Example: a wrong password makes Open throw while connected is false, so the
                // fixed message shows. An exception from WriteXml comes after connected=true, so
                // its own text shows.
                MessageBox.Show(connected ? ex.Message : "你输入的验证信息有误，请重新准确输入~！");
            }
            }

        private void btnUMLLogin_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception from building, converting or opening Form1 lands in the catch
                // below. The same format message shows whatever the cause.
                PDToDbXml db=new PDToDbXml(tbLoadFile.Text);
                db.WritePDToDbXml();
                Form1 form1 = new Form1 ();
                this.Hide();
                form1.Show();
            }
            catch
            {
                MessageBox.Show("不支持该文件格式,请选择PowerDesigner的xml格式文件。");
            }
        }
    }
}
