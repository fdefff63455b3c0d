using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using RegisterZALVAVIA.WebReferenceRegister;
using Microsoft.Win32;

namespace RegisterZALVAVIA
{
	public class RegForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox NameEdit;
		private System.Windows.Forms.TextBox CompanyEdit;
		private System.Windows.Forms.TextBox RegNoEdit;
		private System.Windows.Forms.TextBox ValKeyEdit;
		private System.Windows.Forms.Button buttonRegister;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonEmailReg;
		private System.Windows.Forms.Label labelProductName;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.Label label2;
		static string ProductRegPath = @"Software\TorraLor\1stClassStudio2006\";
		static string RegProductName = "1stClass Studio 2006";
    	public static int seed = 1983;   
		static string RegisterHost = "registration.vendor.example";     

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RegForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.labelProductName = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.NameEdit = new System.Windows.Forms.TextBox();
			this.CompanyEdit = new System.Windows.Forms.TextBox();
			this.RegNoEdit = new System.Windows.Forms.TextBox();
			this.ValKeyEdit = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.buttonRegister = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonEmailReg = new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Times New Roman", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(48, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(280, 40);
			this.label1.TabIndex = 0;
			this.label1.Text = "TorraLor Software\'s";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelProductName
			// 
			this.labelProductName.Font = new System.Drawing.Font("Times New Roman", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProductName.Location = new System.Drawing.Point(56, 48);
			this.labelProductName.Name = "labelProductName";
			this.labelProductName.Size = new System.Drawing.Size(264, 56);
			this.labelProductName.TabIndex = 1;
			this.labelProductName.Text = "InfoPower Studio for Delphi 2005";
			this.labelProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(72, 112);
			this.label3.Name = "label3";
			this.label3.TabIndex = 2;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(72, 129);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(248, 21);
			this.label4.TabIndex = 3;
			this.label4.Text = "Copyright (c) 2008, TorraLor Software";
			// 
			// textBox1
			// 
			this.textBox1.BackColor = System.Drawing.SystemColors.Control;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(24, 200);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(328, 88);
			this.textBox1.TabIndex = 5;
			this.textBox1.TabStop = false;
			this.textBox1.Text = "Registration requires an Internet Connection. If you do not have an internet con" +
				"nection, click on the \"Email Reg.\" button and send the identification key to sa" +
				"les@vendor.example. \r\n\r\nTorraLor will respond with a validation key.";
			// 
			// NameEdit
			// 
			this.NameEdit.Location = new System.Drawing.Point(92, 304);
			this.NameEdit.Name = "NameEdit";
			this.NameEdit.Size = new System.Drawing.Size(252, 20);
			this.NameEdit.TabIndex = 6;
			this.NameEdit.Text = "textBox2";
			// 
			// CompanyEdit
			// 
			this.CompanyEdit.Location = new System.Drawing.Point(92, 333);
			this.CompanyEdit.Name = "CompanyEdit";
			this.CompanyEdit.Size = new System.Drawing.Size(252, 20);
			this.CompanyEdit.TabIndex = 7;
			this.CompanyEdit.Text = "textBox3";
			// 
			// RegNoEdit
			// 
			this.RegNoEdit.Location = new System.Drawing.Point(92, 362);
			this.RegNoEdit.Name = "RegNoEdit";
			this.RegNoEdit.Size = new System.Drawing.Size(252, 20);
			this.RegNoEdit.TabIndex = 8;
			this.RegNoEdit.Text = "textBox4";
			// 
			// ValKeyEdit
			// 
			this.ValKeyEdit.Location = new System.Drawing.Point(92, 391);
			this.ValKeyEdit.Name = "ValKeyEdit";
			this.ValKeyEdit.Size = new System.Drawing.Size(172, 20);
			this.ValKeyEdit.TabIndex = 9;
			this.ValKeyEdit.Text = "textBox5";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(54, 304);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(34, 16);
			this.label5.TabIndex = 10;
			this.label5.Text = "Name";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(38, 334);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 16);
			this.label6.TabIndex = 11;
			this.label6.Text = "Company";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(38, 364);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(49, 16);
			this.label7.TabIndex = 12;
			this.label7.Text = "Reg. No.";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(14, 394);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(77, 16);
			this.label8.TabIndex = 13;
			this.label8.Text = "Validation Key";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// buttonRegister
			// 
			this.buttonRegister.Location = new System.Drawing.Point(80, 432);
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Size = new System.Drawing.Size(96, 24);
			this.buttonRegister.TabIndex = 14;
			this.buttonRegister.Text = "Register";
			this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(208, 432);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 15;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonEmailReg
			// 
			this.buttonEmailReg.Location = new System.Drawing.Point(272, 391);
			this.buttonEmailReg.Name = "buttonEmailReg";
			this.buttonEmailReg.Size = new System.Drawing.Size(74, 24);
			this.buttonEmailReg.TabIndex = 16;
			this.buttonEmailReg.Text = "Email Reg.";
			this.buttonEmailReg.Click += new System.EventHandler(this.buttonEmailReg_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(112, 155);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(216, 13);
			this.linkLabel1.TabIndex = 17;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "http://www.vendor.example";
			// 
			// linkLabel2
			// 
			this.linkLabel2.Location = new System.Drawing.Point(110, 175);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(208, 13);
			this.linkLabel2.TabIndex = 18;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "sales@vendor.example";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(64, 176);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 16);
			this.label2.TabIndex = 19;
			this.label2.Text = "Sales:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// RegForm
			// 
			this.AcceptButton = this.buttonRegister;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(368, 470);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.buttonEmailReg);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonRegister);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.ValKeyEdit);
			this.Controls.Add(this.RegNoEdit);
			this.Controls.Add(this.CompanyEdit);
			this.Controls.Add(this.NameEdit);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.labelProductName);
			this.Controls.Add(this.label1);
			this.Name = "RegForm";
			this.Text = "RegForm";
			this.Load += new System.EventHandler(this.RegForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void label3_Click(object sender, System.EventArgs e)
		{
		}

		public static string GetAddr()
		{
			Microsoft.Win32.RegistryKey RegKey2=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, false);  //For reading
			string regHost = RegisterHost;
			if(RegKey2 != null)
				regHost = GetRegistryValue(RegKey2, "ServiceAddr", RegisterHost);
				
			return "http://"+regHost+@"//WebServiceTorraLorRegister//RegisterService.asmx";
		}

		public static string GetHost()
		{
			Microsoft.Win32.RegistryKey RegKey2=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, false);  //For reading
			string regHost = RegisterHost;
			if(RegKey2 != null)
				regHost = GetRegistryValue(RegKey2, "ServiceAddr", RegisterHost);
				
			return regHost;
		}

		public static string GetRegistryValue(RegistryKey subKey, string name, string defaultValue)
		{
			object regValue;

			regValue=subKey.GetValue(name);
			if (regValue == null)
				return defaultValue;
			else                         
			{
				return (string) regValue;  //Can also check the RegistryValueKind enumeration
			}
		}

		public static void GetCurrentRegistrationInfo(out string nameStr, out string companyStr, out string regStr, out string valKey, out string regMask)
		{
			nameStr = "";
			companyStr = "";
			regStr = "";
			valKey = "";
			regMask = "";

			Microsoft.Win32.RegistryKey RegKey2=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, false);  //For reading
			if(RegKey2 != null)
			{
				nameStr = GetRegistryValue(RegKey2, "Name", "");
				companyStr = GetRegistryValue(RegKey2, "Company", "");
				regStr = GetRegistryValue(RegKey2, "RegNo", "");
				valKey = GetRegistryValue(RegKey2, "ValKey", "");
				regMask = GetRegistryValue(RegKey2, "RegMask", "");
			}
		}

		public static void GetCurrentRegistrationDebug(out string debug)
		{
			debug = "";
			Microsoft.Win32.RegistryKey RegKey2=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, false);  //For reading
			if(RegKey2 != null)
				debug = GetRegistryValue(RegKey2, "Debug", "");
		}
		private void RegForm_Load(object sender, System.EventArgs e)
		{
			string name="";
			string company="";
			string regNo="";
			string valKey="";
			string regMask="";

			GetCurrentRegistrationInfo(out name, out company,  out regNo, out valKey, out regMask);
			
			RegNoEdit.Text = regNo;
			NameEdit.Text = name;
			CompanyEdit.Text = company;
			ValKeyEdit.Text = valKey;
			labelProductName.Text = RegProductName;
		}

		public static bool IsValidEmailKey(string regStr, string valKey, int seed, out string msg)
		{
			msg = "";
			bool result = true;
			if (IsEmailKey(valKey))
			{
				if (!CheckSumProcs.CheckSumValid(regStr, valKey, seed, IsDelphiReleaseVersion(RegProductName)))
				{
					msg = "Your checksum for this registration is invalid. Your registration validation key is unique to the computer you are installing the software onto, and will not work for other computers.";
					result = false;
				}
			}
			return result;
		}

		public static bool IsEmailKey(string valKey)
		{
			if (valKey.Length > 0)
				if (valKey[0].ToString()=="E")
					return true;
			return false;

	 	}

		public static bool HardwareMatch(string hardwareID)
		{
			if ((hardwareID == CheckSumProcs.wwVolumeID("")) ||  
				(hardwareID == CheckSumProcs.wwVolumeID(Environment.SystemDirectory)))
				return true;
			else
				return false;
		}

		public static bool IsValidOnlineRegistration(string userName, string companyName, string regStr,
		                                             string valKey, bool showMsg, bool performServiceRegistration, bool expired,
													 out string msg, out bool timedOut)
		{
			TwwWebService webService = new TwwWebService();
			webService.Url = GetAddr();
			webService.Timeout = 10000;
			TRegisterStructure setStruct = null;
			bool service_error = false;
			bool result = true;
			timedOut = false;

			int numRetries = 3;     // 30 seconds
			if (expired)
				numRetries = 1;
			for (int i=0; i<numRetries; i++)
			{
				try
				{
					setStruct = webService.GetRegistration(regStr.ToUpper(), valKey);
					service_error = false;
				}
				catch
				{
					service_error = true;
					continue;
				}
				break;
			}
			msg = "";
			if (service_error)
			{
				if (showMsg)
				{
					msg = "Unable to connect to registration server. \n"+GetHost()+ 
						"\nIf you are not able to connect to the registration server, please click on the Email Registration button, and email its contents to sales@vendor.example. TorraLor will respond with an alternative validation key you can use on this computer.";
					MessageBox.Show(msg, 
						"Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
					msg = "Unable to connect to registration server. \n"+GetHost();
				timedOut = true;
				return false;
			}

			if (setStruct == null)
			{
				msg = "Invalid Registration Key";
				if (showMsg)
					MessageBox.Show(msg, 
					  "Registration Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				result = false;
			}
			else if (setStruct.Product != RegProductName)
			{
				msg = "Registration is for different TorraLor product or version.";
				if (showMsg)
					MessageBox.Show(msg, 
			 			"Registration Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				result = false;
			}
			else
			{
				if (setStruct.HardwareID != "")
				{
					if (!HardwareMatch(setStruct.HardwareID))
					{
						msg = "It appears that this software has been installed onto a different computer.  Continuing may disable InfoPower from the other computer. Are you sure you wish to proceed with this registration?";
						if (showMsg)
						{
							if (MessageBox.Show(msg, 
				 				"Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
							{
								result = false;
								return result;  
							}
							else
								setStruct.HardwareID = CheckSumProcs.wwVolumeID(Environment.SystemDirectory); 
						}
						else
						{
							result = false;
							return result;  
						}
					}
				}
				else
					setStruct.HardwareID = CheckSumProcs.wwVolumeID(Environment.SystemDirectory); 
				int addNewResult=0;
				if (performServiceRegistration)
				{
					setStruct.UserName = userName;
					setStruct.CompanyName = companyName;
					addNewResult = webService.SetRegistration(setStruct);
				}

				if (addNewResult < 0)
					if (addNewResult == -4)
					{
						msg = "Registration expired.";
						if (showMsg)
							MessageBox.Show(msg,
							 "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						result = false;
					}
					else
					if (addNewResult == -2)
					{
				    	msg = "Maximum Install Count Reached.  Please call our TorraLor Software Office.";
						if (showMsg)
							MessageBox.Show(msg,
				    		 "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						result = false;
					}
					else
					{
						msg = "Registration failed";
						if (showMsg)
							MessageBox.Show("Registration failed",
				 						"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						result = false;
					}
			}
			return result;
		}

		private void buttonRegister_Click(object sender, System.EventArgs e)
		{
			Cursor c = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				string valKey = ValKeyEdit.Text;
				
				if ((!IsDelphiReleaseVersion(RegProductName)) && (RegNoEdit.Text.ToLower()=="trial"))
				{
					DialogResult = DialogResult.OK;
					Close ();
					return;
				}
			
				if (!CheckSumProcs.CheckSumValid(RegNoEdit.Text, valKey, seed, IsDelphiReleaseVersion(RegProductName)))
				{
					MessageBox.Show("Invalid Registration Key or validation key.", 
			 			"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return; 
				}

				bool expired=false;
				bool timedOut;
				string name, company, regNo, tempValKey, regMask;
				GetCurrentRegistrationInfo(out name, out company, out regNo, out tempValKey, out regMask);
				regMask = regMask.ToUpper();
				regNo = RegNoEdit.Text.ToUpper();
				if ((regMask == "") || (regNo.IndexOf(regMask, 0) < 0))
				{
					MessageBox.Show("Registy is corrupt. You may need to re-install the software.", 
			 			"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
					
				if (IsEmailKey(valKey))
				{
					PerformValidRegistration();
				}
				else
				{
					string msg;
					if (!IsValidOnlineRegistration(NameEdit.Text, CompanyEdit.Text, RegNoEdit.Text.ToUpper() , valKey, 
							true, true, expired, out msg, out timedOut))
						return;
					PerformValidRegistration();
			
				}
					
				DialogResult = DialogResult.OK;
				Close ();
			}
			finally
			{
				Cursor.Current = c;
			}
		}

		public void PerformValidRegistration()
		{
			Microsoft.Win32.RegistryKey RegKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, true);  //For writing

			RegKey.SetValue("Name", NameEdit.Text); 
			RegKey.SetValue("Company", CompanyEdit.Text); 
			RegKey.SetValue("RegNo", RegNoEdit.Text); 
			RegKey.SetValue("ValKey", ValKeyEdit.Text); 
			long hardwareId = Convert.ToInt64(CheckSumProcs.wwVolumeID(Environment.SystemDirectory));
			string valKey = CheckSumProcs.GenerateCheckSum(hardwareId, seed);
			RegKey.SetValue("ValKey2", valKey);
			MessageBox.Show("Registration successful", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}


		public static bool CheckRegistration(string regProductName, string productRegPath, bool expired, out bool timedOut)
		{
			string name, company, regStr, valKey, regMask;
			ProductRegPath = productRegPath;
			GetCurrentRegistrationInfo(out name, out company, out regStr, out valKey, out regMask);
			RegProductName = regProductName;

			timedOut = false;
			string msgText;
			if (IsEmailKey(valKey))
			{
				if ((regMask == "") || (regStr.ToUpper().IndexOf(regMask,0) < 0))
				{
					msgText = regProductName+" registry is corrupt. You will need to re-register and possibly re-install the software. Do you wish to register your software now?";
				}
				else
				{
					if (IsValidEmailKey(regStr, valKey, seed, out msgText))
						return true;
					msgText = regProductName+" is not registered.  Do you wish to register your software now?";
				}
			}	
			else
			{
				if (IsValidOnlineRegistration(name, company, regStr, valKey, false, false, expired, out msgText, out timedOut))
					return true;
				if (timedOut)
				{
					if (expired && 
						CheckSumProcs.CheckSumValid(regStr, valKey, seed, IsDelphiReleaseVersion(RegProductName)))
						return true;
				}
		 		msgText = regProductName+" is not registered. \n\n"+msgText+"\n\nDo you wish to register your software now?";
			}

			Microsoft.Win32.RegistryKey RegKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, true);  //For writing

			RegKey.SetValue("ValKey2", "11111");
		
			if (MessageBox.Show(msgText, "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)==DialogResult.OK)
			{    
				RegForm regForm = new RegForm();
				bool result = (regForm.ShowDialog()==DialogResult.OK);
				if ((result) && (regForm.RegNoEdit.Text.ToLower() == "trial"))
				{
					RegKey.SetValue("RegNo", "Trial"); 
					RegKey.SetValue("Name", regForm.NameEdit.Text); 
					RegKey.SetValue("Company", regForm.CompanyEdit.Text); 
				}
				regForm.Dispose();
				return result;
			}
			else
				return false;
		}

		private void buttonEmailReg_Click(object sender, System.EventArgs e)
		{
			string msgText = "Name: "+NameEdit.Text+",  Company: "+CompanyEdit.Text+",  Reg:"+RegNoEdit.Text;
			if (RegNoEdit.Text == "")
			{
				MessageBox.Show("Please enter your name, company, and registration number first");
				return;
			}
			EmailForm emailForm = new EmailForm(RegProductName, msgText);
			emailForm.ShowDialog();
		}

		public static bool IsDelphiTrialVersion(string productName)
		{
			if ((productName.IndexOf("InfoPower")<0) && (productName.IndexOf("1stClass")<0))
				return false;
			else if (productName.ToLower().IndexOf("trial")>=0)
				return true;
			else
				return false;

		}

		public static bool IsDelphiReleaseVersion(string productName)
		{
			if ((productName.IndexOf("InfoPower")<0) && (productName.IndexOf("1stClass")<0))
				return false;
			else if (productName.ToLower().IndexOf("trial")>=0)
				return false;
			else
				return true;

		}

		const int DaysInTrial = 30;

		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0)
			{
				ProductRegPath = args[1];
				if (ProductRegPath.Substring(ProductRegPath.Length-1) == "\"")
					ProductRegPath = ProductRegPath.Substring(0, ProductRegPath.Length-1);
				if (ProductRegPath.Substring(ProductRegPath.Length-1) != "\\")
					ProductRegPath += "\\";
				RegProductName = args[0];
				if (args.Length > 2)
					seed = Convert.ToInt16(args[2]);
			}
			else
			{
				seed = 1983; //TempSeed
				RegProductName = "InfoPower Studio 2007 Trial";
				ProductRegPath = @"Software\TorraLor\InfoPowerStudio2007\";
			}
			Microsoft.Win32.RegistryKey RegKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, false);  //For reading

			RegKey=Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductRegPath, true);  //For writing

			string name, company, regStr, valKey, regMask;
			GetCurrentRegistrationInfo(out name, out company, out regStr, out valKey, out regMask);

			bool expired = ((regMask == "") || (regStr.ToUpper().IndexOf(regMask.ToUpper(),0) < 0));

			if ((regStr.ToLower() == "trial") && (!IsDelphiReleaseVersion(RegProductName)))
			{
				object objValKey = RegKey.GetValue("ValKey4");
				int nDaysToday;
				if (objValKey == null)  // First time running product so write bogus key to be keyed off of
				{
					System.DateTime dt1 = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
					nDaysToday = System.DateTime.Today.Subtract(dt1).Days;

					RegKey.SetValue("ValKey4", nDaysToday);
					RegKey.SetValue("Checksum", "1");
				}
				else
				{
					int nTrialFirstRunDays = (int) RegKey.GetValue("ValKey4");
					System.DateTime dt1 = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
					nDaysToday = System.DateTime.Today.Subtract(dt1).Days;

					int nDaysRemainingInTrial = DaysInTrial - (nDaysToday - nTrialFirstRunDays);
					if (nDaysRemainingInTrial < 0)
						nDaysRemainingInTrial = 0;
					string text = "You have " + nDaysRemainingInTrial.ToString() + " days left in your trial.\n";
					string Caption = RegProductName + " Trial";
					MessageBoxIcon icon = MessageBoxIcon.Question;
					if (nDaysRemainingInTrial == 0)
					{
						text = text + "Failure to register will remove " + RegProductName + " from your application! \n\n";
						icon = MessageBoxIcon.Stop;

						Caption += " has expired!";
					}

					text = text + "TorraLor Software\n\nWould you like to register or obtain ordering information now?";
					if (MessageBox.Show(text, Caption, MessageBoxButtons.YesNo, icon) == DialogResult.Yes)
					{    
						if (IsDelphiTrialVersion(RegProductName))
						{
							RegFormTrial regFormTrial = new RegFormTrial();
							regFormTrial.LabelProductName = RegProductName;
							bool result = (regFormTrial.ShowDialog()==DialogResult.OK);
							regFormTrial.Dispose();
							if (nDaysRemainingInTrial <= 0)
								RegKey.SetValue("Checksum", "-1");
							else
								RegKey.SetValue("Checksum", "1");
						}
						else
						{
							RegForm regForm = new RegForm();
							bool result = (regForm.ShowDialog()==DialogResult.OK);
							GetCurrentRegistrationInfo(out name, out company, out regStr, out valKey, out regMask);
							bool isTrial = (regStr.ToLower()=="trial");
							if (result)
							{
								if (isTrial)
								{
									if (nDaysRemainingInTrial <= 0)
										RegKey.SetValue("Checksum", "-1");
									else
										RegKey.SetValue("Checksum", "1");
								}
								else
									RegKey.SetValue("Checksum", "1");
							}
							else
							{
								if (nDaysRemainingInTrial <= 0)
									RegKey.SetValue("Checksum", "-1");
								else
									RegKey.SetValue("Checksum", "1");
							}
							regForm.Dispose();
						}
					}
					else
					{
						if (nDaysRemainingInTrial <= 0)
							RegKey.SetValue("Checksum", "-1");
						else
							RegKey.SetValue("Checksum", "1");
					}
				}
			}
			else
			{
				object objValKey = RegKey.GetValue("ValKey2");
				object objValKey3 = RegKey.GetValue("ValKey3");
				bool regFormRequired;
				if ((objValKey3 == null) || (objValKey == null))
					regFormRequired = true;
				else
				if (expired)
					regFormRequired = true;
				else
				{
					try
					{
						int nRegFirstRunDays = Convert.ToInt32(objValKey);
						System.DateTime dt1 = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
						System.DateTime dt2 = DateTime.Today;
						TimeSpan timeSpan = dt2.Subtract(dt1);
						int nDaysToday = timeSpan.Days;
						int nRegFirstRunValue = Convert.ToInt32(objValKey3)-nRegFirstRunDays;
						
						if ((nDaysToday-nRegFirstRunValue>DaysInTrial) && (!IsDelphiReleaseVersion(RegProductName)))
							regFormRequired = true;
						else
							if (nDaysToday-nRegFirstRunValue>2000)  //System time has been set back
								regFormRequired = true;
							else
								if (nDaysToday<nRegFirstRunValue)   //System time has been set back
									regFormRequired = true;
								else
									regFormRequired = false;
					}
					catch
					{
						regFormRequired = true;
					}
				}

				if (!regFormRequired)
				{
					GetCurrentRegistrationInfo(out name, out company, out regStr, out valKey, out regMask);
					if (!CheckSumProcs.CheckSumValid(regStr, valKey, seed, IsDelphiReleaseVersion(RegProductName)))
					{
						if ((IsDelphiReleaseVersion(RegProductName)) && (regStr.ToLower() != "trial"))
							RegKey.SetValue("Checksum", "-1");
					}
					else
					{
						RegKey.SetValue("Checksum", "1");
						return;
					}
				}

				if (args.Length >= 0)
				{
					bool timedOut;
					bool regResult = CheckRegistration(RegProductName, ProductRegPath, regFormRequired, out timedOut); 
					if ((timedOut) && (regResult) && (regFormRequired))
						RegKey.SetValue("Checksum", "1");
					else if (regResult)
					{
						objValKey = RegKey.GetValue("ValKey2");
						RegKey.SetValue("Checksum", "1");
						int nRegFirstRunDays = Convert.ToInt32(objValKey);
						System.DateTime dt1 = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
						System.DateTime dt2 = DateTime.Today;
						TimeSpan timeSpan = dt2.Subtract(dt1);
						int nDaysToday = timeSpan.Days + nRegFirstRunDays;
						RegKey.SetValue("ValKey3", nDaysToday);
					}
					else
						RegKey.SetValue("Checksum", "-1");
				}
				else
					RegKey.SetValue("Checksum", "-1");
			}
		}
	}
}
