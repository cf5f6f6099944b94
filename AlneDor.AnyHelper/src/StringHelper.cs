/*
 * Removes every space from a string by trimming whitespace at both ends, then cutting out the
 * first inner space and repeating until none is left.
 */
using System;

namespace AlneDor.AnyHelper
{
   public	class StringHelper
    {
         /// <summary>
	    /// 去除首尾空格及中间所有空格（仅用于只有字母的正常口令）
	    /// </summary>
	    /// <param name="stringx">原始口令</param>
	    /// <returns>去除中间空格以后的口令</returns>
	    public string StringToTrimMiddle(string stringx)
	    {
		    stringx = stringx.Trim();
		    int i = stringx.IndexOf(" ");
		    if (i != -1)
		    {
		        var left = stringx.Substring(0, i);          
			    var stringy = left + stringx.Substring(i+1, (stringx.Length -i-1));
			    // For example, "a b c" becomes "ab c", then "abc".
			    if (stringy.IndexOf(" ")!=-1) stringx = StringToTrimMiddle(stringy);
                else stringx = stringy;
		    }
		    return stringx;
	    }
    }
}
