/*
 * Checks that a string is an 11-digit number starting with 1 and matching at least one of three
 * prefix patterns.
 */
using System.Text.RegularExpressions;

public class PhoneNumUtil
{

    //手机号码段规则，正则表达式
    private static string dianxin = "^1[3578][01379]\\d{8}$";
    private static Regex dReg = new Regex(dianxin);
    private static string liantong = "^1[34578][01256]\\d{8}$";
    private static Regex tReg = new Regex(liantong);
    private static string yidong = "^(134[012345678]\\d{7}|1[34578][012356789]\\d{8})$";
    private static Regex yReg = new Regex(yidong);

    public static bool isPhoneNumCorrect(string phoneNum)
    {
        // For example, "13012345678" matches dianxin (second digit 3, third 0, eight more digits).
        // A null argument throws from Regex.IsMatch.
        if (dReg.IsMatch(phoneNum) || tReg.IsMatch(phoneNum) || yReg.IsMatch(phoneNum))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
