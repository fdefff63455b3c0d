// Stand-in for the product's installer: it writes the product's registry key that
// RegisterZALVAVIA reads (HKEY_CURRENT_USER\<registry path>) and prints the key's values.
// Usage: mono Installer.exe "<registry path>" [name=value ...]
using System;
using Microsoft.Win32;

namespace RegisterZALVAVIA.Stubs
{
	public class Installer
	{
		static void Main(string[] args)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(args[0]);
			for (int i = 1; i < args.Length; i++)
			{
				int eq = args[i].IndexOf('=');
				key.SetValue(args[i].Substring(0, eq), args[i].Substring(eq + 1));
			}
			foreach (string name in key.GetValueNames())
				Console.WriteLine(name + "=" + key.GetValue(name));
			key.Close();
		}
	}
}
