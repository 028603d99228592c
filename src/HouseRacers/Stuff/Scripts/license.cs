/*
 * Checks a license string made of four dash-separated groups. The first group must equal a fixed
 * word. Each later group is mapped through its own character key to a number that must be nonzero
 * and divisible by its modulus.
 */
using System;

public class license
{

	private string s2key = "AM8N2X9PWK";
	private string s3key = "KXAP734RW8";
	private string s4key = "4TMAWK872X";

	public license ()
	{
	}

	/// <summary>
	/// Each character becomes its index in key, and the indices are joined as decimal text before
	/// parsing. A character missing from key adds "-1" to the text.
	/// </summary>
	private int s2decode (string s, string key)
	{
		string result = "";

		for (int i=0;i<s.Length;i++) {
			int pos = key.IndexOf (s.Substring (i, 1), 0);
			result += pos;
		}
		
		return int.Parse (result);

	}
	
	
	public bool verify (string s)
	{
		
		int num = 0;
		int i;
		for (i=0;i<s.Length;i++) {
			if (s.Substring (i, 1) [0] == '-')
				num++;
		}
		
		// Exactly three dashes ensure that indexes 0 to 3 of Split below exist.
		if (num != 3)
			return false;
		
		string s1, s2, s3, s4;
		s1 = s.Split (new char[] {'-'}) [0];
		s2 = s.Split (new char[] {'-'}) [1];
		s3 = s.Split (new char[] {'-'}) [2];
		s4 = s.Split (new char[] {'-'}) [3];
		
		bool s1ok=false;
		
		bool s2ok=false;
		bool s3ok=false;
		bool s4ok=false;
		
		
		if (s1 == "ZALRERA")
			s1ok = true;
		else
			s1ok = false;
		
		
		
		int k4 = s2decode (s2, s2key);
		if (k4 == 0)
			return false;
		
		if ((k4 % 23) == 0)
			s2ok = true;
		else
			s2ok = false;

		
		int k5 = s2decode (s3, s3key);
		if (k5 == 0)
			return false;
		
		if ((k5 % 19) == 0)
			s3ok = true;
		else
			s3ok = false;

		
		int k6 = s2decode (s4, s4key);
		if (k6 == 0)
			return false;
		
		if ((k6 % 15) == 0)
			s4ok = true;
		else
			s4ok = false;

		
		if (s1ok == true)
		if (s2ok == true)
		if (s3ok == true)
		if (s4ok == true)
		{
			return true;
		}
		
		return false;


	}
	


}
