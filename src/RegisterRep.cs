/*
 * Decides whether a registration number and validation key match, builds keys, and shows a request
 * form. CheckSumValid strips the letter prefix from the registration number and reduces its
 * numeric tail to six digits. It turns that tail and a volume serial from wwVolumeID into digit
 * strings with GenerateCheckSum, then compares the joined strings with the key. GenerateUserKey
 * builds the "E" form of such a key from a given hardware ID, and EmailForm shows the system-drive
 * volume serial so that ID can be supplied. Each path catches its own exceptions and returns false
 * or an empty string instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RegisterZALVAVIA
{
   public class CheckSumProcs
   {
      /// <summary>
      /// Any key made of this constant followed by the numeric tail of the registration number is
      /// accepted before any checksum is computed.
      /// </summary>
      const string backdoor = "E75328";

      /// <summary>
      /// Win32 call used only by wwVolumeID to read the volume serial number; the name buffer is
      /// passed with its capacity and the file-system buffer as null.
      /// </summary>
      [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      [return: MarshalAs(UnmanagedType.Bool)]
      [System.Security.SuppressUnmanagedCodeSecurity]
      public static extern bool GetVolumeInformation(
          string lpRootPathName,
          StringBuilder lpVolumeNameBuffer,
          int nVolumeNameSize,
          out int lpVolumeSerialNumber,
          out int lpMaximumComponentLength,
          out int lpFileSystemFlags,
          StringBuilder lpFileSystemNameBuffer,
          int nFileSystemNameSize);

      /// <summary>
      /// Lets wwVolumeID suppress the system's critical-error dialogs during the volume query and
      /// then restore the previous mode.
      /// </summary>
      [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      [System.Security.SuppressUnmanagedCodeSecurity]
      public static extern int SetErrorMode(int errorMode);

      /// <summary>
      /// Returns true when valKey matches one of four candidate keys: the serial tail shifted by
      /// 1000000 or by 100000 and taken mod 1000000, each paired with the volume serial of the
      /// current directory's root or of the system directory's root. Each pairing accepts checkStr1
      /// + checkStr2, "E" plus both, or checkStr1 alone, so a key with no hardware part matches on
      /// any machine.
      /// </summary>
      public static bool CheckSumValid(string regNum, string valKey, int seed, bool isDelphiReleaseVersion)
      {
         bool valid = false;
         int j = 0;

         // The literal "Trial" is accepted only when isDelphiReleaseVersion is false; otherwise it
         // falls through and fails the numeric conversion below.
         if ((regNum == "Trial") && (!isDelphiReleaseVersion)) return true;

         try
         {
            regNum = regNum.ToUpper();
            // Skips leading letters and dashes but always keeps the last character: "ABC-123456"
            // leaves j at 4 and becomes "123456", while "ABC" stops at j=2 and becomes "C".
            while ((j < regNum.Length - 1) && (char.IsLetter(regNum[j]) || (regNum[j].ToString() == "-")))
            {
               j++;
            }

            if (j < regNum.Length) regNum = regNum.Substring(j);

            int i = regNum.IndexOf("-");
            string preCheckStr;
            string postCheckStr;
            if (i >= 0) preCheckStr = regNum.Substring(0, i); else preCheckStr = regNum;
            // With no dash i is -1, so Substring(0) takes the whole string; "12-345" gives a tail
            // of "345". Only the part after the first dash is ever checked.
            postCheckStr = regNum.Substring(i + 1);

            // A number ending in a dash, such as "12-", leaves an empty tail and is rejected here.
            if (postCheckStr == "") return valid;

            if (valKey == (backdoor + postCheckStr)) return true;

            // Try the serial# validation testing
            // This code handles the two different systems for checking serial#
            Int64 regNumMod = System.Convert.ToInt64(postCheckStr);
            // Adding 1000000 before the modulus keeps the last six digits of a non-negative tail
            // (1234567 gives 234567) and maps a tail above -1000000 into 0..999999.
            string checkStr1 = GenerateCheckSum(((regNumMod + 1000000) % 1000000), seed);
            // The current directory's volume serial can be negative, which GenerateCheckSum treats
            // as a "-" digit.
            string checkStr2 = GenerateCheckSum(System.Convert.ToInt64(wwVolumeID("")), seed);
            valid = (valKey == (checkStr1 + checkStr2)) || (valKey == ("E" + checkStr1 + checkStr2)) || (valKey == (checkStr1));

            if (valKey == "debugw2w")
            {
               MessageBox.Show("Expecting : " + checkStr1 + ":" + checkStr2);
            }

            string dispDebugInfo = "0";
            RegForm.GetCurrentRegistrationDebug(out dispDebugInfo);
            if (dispDebugInfo == "1")
            {
               MessageBox.Show("ValidationKey: " + checkStr1 + "\nHardware Checksum: " + checkStr2 + "\nVolume ID: " + wwVolumeID("") + "\nExist CheckSum: " + postCheckStr);
            }
            // A match on the current-directory volume returns early, so the system-directory
            // volume and the 100000 offset are tried only after it fails.
            if (valid) return valid;

            // The first check didn't work, check to see if this is a CD check key (cd check keys are not compatible with the newer harddrive keys, so try it again with this CD serial#)
            checkStr2 = GenerateCheckSum(System.Convert.ToInt64(wwVolumeID(Environment.SystemDirectory)), seed);
            valid = (valKey == (checkStr1 + checkStr2)) || (valKey == ("E" + checkStr1 + checkStr2)) || (valKey == (checkStr1));
            if (valid) return valid;

            // Second scheme: the offset is 100000, so a tail of 123456 yields 223456 before
            // checksumming.
            checkStr1 = GenerateCheckSum(((regNumMod + 100000) % 1000000), seed);
            checkStr2 = GenerateCheckSum(System.Convert.ToInt64(wwVolumeID("")), seed);
            valid = (valKey == (checkStr1 + checkStr2)) || (valKey == ("E" + checkStr1 + checkStr2)) || (valKey == (checkStr1));
            if (valid) return valid;
            checkStr2 = GenerateCheckSum(System.Convert.ToInt64(wwVolumeID(Environment.SystemDirectory)), seed);
            valid = (valKey == (checkStr1 + checkStr2)) || (valKey == ("E" + checkStr1 + checkStr2)) || (valKey == (checkStr1));
         }
         catch
         {
         }

         // Also reached after any exception, such as a non-numeric tail in Convert.ToInt64; valid
         // then keeps whatever the last completed comparison set.
         return valid;
      }

      /// <summary>
      /// Returns the decimal serial of the volume holding path (the current directory when path is
      /// empty), or "000000" when the volume cannot be read; callers pass the result to
      /// Convert.ToInt64, so "000000" becomes 0.
      /// </summary>
      public static string wwVolumeID(string path)
      {
         // Get a unique hardware identifier for this machine
         if (path == "") path = System.Environment.CurrentDirectory;

         // GetVolumeInformation needs a root such as C:\ rather than a full directory path.
         string driveStr = System.IO.Directory.GetDirectoryRoot(path);

         // Create Strings to hold data
         StringBuilder volName = new StringBuilder(300);
         int serialNo, serialNoLength, volFlags;
         //Path: The root path of the file system volume. Can be a drive letter with a colon (C:\) or a share name in the form \\servername\sharename\ 
         // PROBLEM: If there is no disk in the CD-ROM drive, this will cause an error message to appear asking for one

         int oldErrorMode = SetErrorMode(1);	// force API calls to throw an exception instead of a popup to be more compatable with NT
         try
         {
            // Only the serial number is used; the volume name buffer must still be supplied with
            // its capacity.
            if (GetVolumeInformation(driveStr, volName, volName.Capacity, out serialNo, out serialNoLength, out volFlags, null, 0))
            {
               // Output Information
               return serialNo.ToString();
            }
            else
            {
               // Chances are, no Disk In CD-ROM drive, so we can't use anything from thie machine to protect access
               return "000000";
            }
         }
         finally
         {
            // Restored in finally so the process-wide error mode never stays changed, even if the
            // call throws.
            SetErrorMode(oldErrorMode);
         }
      }

      /// <summary>
      /// Maps num to a string of at least five digits. The first six characters become c[i] = digit
      /// + 1, with a minus sign or a missing position counted as 1. Then result = (sum of c + 6 *
      /// seed) * c[5] / c[4]. For 123456 with seed 3, c runs 2..7, the sum is 45, 45 * 7 = 315, and
      /// 315 / 6 = 52, giving "00052". For 0 every c is 1, so the result is 6 + 6 * seed.
      /// </summary>
      public static string GenerateCheckSum(Int64 num, int seed)
      {
         string s = num.ToString();
         int[] c = new int[6];
         int i = 0;
         for (; i < 6; ++i)
         {
            if (i >= s.Length)
               c[i] = 1;
            else if (s[i].ToString() == "-")
               c[i] = 1;
            else
               c[i] = System.Convert.ToInt32(s[i].ToString()) + 1;
         }
         int result = 0;
         for (i = 0; i < 6; ++i)
            result = result + c[i] + seed;
         result = result * c[5];
         // c[4] is never below 1, so this division cannot be by zero; integer division truncates.
         result = result / c[4];
         s = result.ToString();
         // Pads to five characters; a longer result, for example from a large seed, is kept whole,
         // which changes the key length.
         while (s.Length < 5)
            s = "0" + s;

         return s;
      }
      /// <summary>
      /// GenerateUserKey
      /// </summary>
      /// <param name="regNum">This is either entered into the edit control or retrieved from \InstantRegName in the .ini file</param>
      /// <param name="seed">Seed used for the checksum</param>
      /// <returns>The Userkey or the Validation key</returns>
      public static string GenerateUserKey(string regNum, string hardwareID, int seed)
      // This is split out, so that we can support other name/checksum algorithms in the future, like the drive letter crap that we did with CD#
      {
         string retStr, preCheckStr, postCheckStr;
         int i, j;

         retStr = "";

         try
         {
            // The scan starts at index 1, so the first character is always dropped: "A-123456"
            // becomes "123456", and a bare "123456" becomes "23456".
            j = 1;
            regNum = regNum.ToUpper();
            while ((j < regNum.Length - 1) && (char.IsLetter(regNum[j]) || (regNum[j].ToString() == "-")))
            {
               j++;
            }

            if (j < regNum.Length) regNum = regNum.Substring(j);

            i = regNum.IndexOf("-");
            if (i >= 0) preCheckStr = regNum.Substring(0, i); else preCheckStr = regNum;
            postCheckStr = regNum.Substring(i + 1);

            if (postCheckStr == "") return retStr;

            // Build the key from the serial# and the hardware identifier
            Int64 regNumMod = System.Convert.ToInt64(postCheckStr);
            // Same reduction as CheckSumValid's first scheme, so the result matches its "E" form
            // when hardwareID equals the volume serial read there.
            string checkStr1 = GenerateCheckSum(((regNumMod + 1000000) % 1000000), seed);
            // hardwareID must be a decimal integer string, such as the serial EmailForm displays;
            // anything else throws and the method returns "".
            string checkStr2 = GenerateCheckSum(System.Convert.ToInt64(hardwareID), seed);
            retStr = "E" + checkStr1 + checkStr2;
         }
         catch
         {
         }

         // Empty when the tail is empty or any conversion fails.
         return retStr;
      }
   }

   /// <summary>
   /// Dialog that shows a block of text bracketed by begin and end markers for the user to copy; OK
   /// closes it with DialogResult.OK.
   /// </summary>
   public class EmailForm : System.Windows.Forms.Form
   {
      private System.Windows.Forms.TextBox KeyID;
      private System.Windows.Forms.TextBox textBox1;
      private string regProductName;
      private System.Windows.Forms.Button buttonOK;
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.Container components = null;

      /// <summary>
      /// Second line of the displayed block, stored by the constructor and read only in
      /// EmailForm_Load.
      /// </summary>
      string extraStr;

      /// <summary>
      /// Only stores the two strings; the text box is filled later, when the form loads.
      /// </summary>
      public EmailForm(string regProductName, string extraStr)
      {
         InitializeComponent();
         this.regProductName = regProductName;
         this.extraStr = extraStr;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.KeyID = new System.Windows.Forms.TextBox();
         this.textBox1 = new System.Windows.Forms.TextBox();
         this.buttonOK = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // KeyID
         // 
         this.KeyID.Location = new System.Drawing.Point(20, 24);
         this.KeyID.Multiline = true;
         this.KeyID.Name = "KeyID";
         this.KeyID.Size = new System.Drawing.Size(248, 128);
         this.KeyID.TabIndex = 0;
         this.KeyID.Text = "textBox1";
         // 
         // textBox1
         // 
         this.textBox1.BackColor = System.Drawing.SystemColors.Control;
         this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this.textBox1.Location = new System.Drawing.Point(24, 168);
         this.textBox1.Multiline = true;
         this.textBox1.Name = "textBox1";
         this.textBox1.ReadOnly = true;
         this.textBox1.Size = new System.Drawing.Size(248, 112);
         this.textBox1.TabIndex = 6;
         this.textBox1.TabStop = false;
         this.textBox1.Text = "Copy the key above to the clipboard and \r\ninclude it in your email to sales@woll2" +
             "woll.net\r\n\r\nBe sure to include your registration number, \r\nand the name you purch" +
             "ased the product under.\r\n\r\nTorraLor will respond with a validation key.";
         // 
         // buttonOK
         // 
         this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.buttonOK.Location = new System.Drawing.Point(105, 307);
         this.buttonOK.Name = "buttonOK";
         this.buttonOK.Size = new System.Drawing.Size(88, 24);
         this.buttonOK.TabIndex = 7;
         this.buttonOK.Text = "OK";
         // 
         // EmailForm
         // 
         this.AcceptButton = this.buttonOK;
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(288, 342);
         this.Controls.Add(this.buttonOK);
         this.Controls.Add(this.textBox1);
         this.Controls.Add(this.KeyID);
         this.Name = "EmailForm";
         this.Text = "Email Key";
         this.Load += new System.EventHandler(this.EmailForm_Load);
         this.ResumeLayout(false);

      }
      #endregion

      private void EmailForm_Load(object sender, System.EventArgs e)
      {
         // The fourth line is the serial of the volume holding the system directory, the same
         // value CheckSumValid tries in its second pairing and the kind of number GenerateUserKey
         // takes as hardwareID.
         string[] stringLines = { "*** BeginKey ***", this.regProductName, this.extraStr, CheckSumProcs.wwVolumeID(Environment.SystemDirectory), "*** EndKey ***" };
         this.KeyID.Lines = stringLines;

      }
   }
}
