/*
 * Tests two hardcoded strings against anchored regex patterns on Start, a user-name rule then a
 * password rule, and logs whether each whole string matches.
 */
using UnityEngine; 
using System.Text.RegularExpressions;
public class Reulex : MonoBehaviour { 
	void Start () { 
		UserNameCheck();
		PwdCheck();
	} 
	
	public void UserNameCheck(){
		string UName = "我日321publicstringtestMatc我hObj@stringsstringmatch123我日";            //必须是完整的字符串。
		string pattern = @"^[\u4E00-\u9FA5A-Za-z0-9_]+$";            //带匹配规则的表达式。
		Regex rx = new Regex(pattern, RegexOptions.IgnoreCase);    //Regex类默认不忽略大小写。
		// The sample contains '@', which this character class excludes, so this logs false.
		Match match = rx.Match(UName);
		Debug.Log("UNAME : " +match.Success);
	}
	public void PwdCheck(){
		string pwd = "publicstringtestMatchObjstri#ngsstringmat";            //必须是完整的字符串。
		string pattern = @"^[A-Za-z0-9]+$";            //带匹配规则的表达式。
		Regex rx = new Regex(pattern, RegexOptions.IgnoreCase);    //Regex类默认不忽略大小写。
		// The '#' in the sample is not alphanumeric, so this logs false.
		Match match = rx.Match(pwd);
		Debug.Log("PWD :   "+match.Success);
	}
}
