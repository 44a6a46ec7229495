/*
 * Defines a fixed set of event codes as public static readonly strings, read by other code through
 * the class name. The codes fall into three numeric groups: 1 to 10, 101 to 109, and 1001 to 1015,
 * with the last group under the Pay names.
 */
using UnityEngine;

/// <summary>
/// Each value is static readonly rather than const, so it is fixed once at type initialization but
/// cannot appear in a switch case label or an attribute argument; compare against it with == or
/// Equals instead.
/// </summary>
public class EventTypeCode {
    public static readonly string _eventCodeIndex = "1";
    public static readonly string _eventCodeIndex2 = "2";
    public static readonly string _eventCodeIndex3 = "3";
    public static readonly string _eventCodeIndex4 = "4";
    public static readonly string _eventCodeIndex5 = "5";
    public static readonly string _eventCodeIndex6 = "6";

    public static readonly string _eventCodeIndex7 = "7";

    public static readonly string _eventCodeIndex8 = "8";
    public static readonly string _eventCodeIndex9 = "9";
    public static readonly string _eventCodeIndex10 = "10";

    /// <summary>
    /// This group also keeps the field suffix equal to the text, leaving 11 to 100 unused.
    /// </summary>
    public static readonly string _eventCodeIndex101 = "101";
    public static readonly string _eventCodeIndex102 = "102";
    public static readonly string _eventCodeIndex103 = "103";
    public static readonly string _eventCodeIndex104 = "104";
    public static readonly string _eventCodeIndex105 = "105";
    public static readonly string _eventCodeIndex106 = "106";
    public static readonly string _eventCodeIndex107 = "107";
    public static readonly string _eventCodeIndex108 = "108";
    public static readonly string _eventCodeIndex109 = "109";

    /// <summary>
    /// In this group the field suffix n carries the text of 1000 + n, for example
    /// _eventCodePayIndex12 holds "1012".
    /// </summary>
    public static readonly string _eventCodePayIndex = "1001";
    public static readonly string _eventCodePayIndex2 = "1002";
    public static readonly string _eventCodePayIndex3 = "1003";
    public static readonly string _eventCodePayIndex4 = "1004";
    public static readonly string _eventCodePayIndex5 = "1005";
    public static readonly string _eventCodePayIndex6 = "1006";

    public static readonly string _eventCodePayIndex7 = "1007";

    public static readonly string _eventCodePayIndex8 = "1008";
    public static readonly string _eventCodePayIndex9 = "1009";
    public static readonly string _eventCodePayIndex10 = "1010";

    public static readonly string _eventCodePayIndex11 = "1011";
    public static readonly string _eventCodePayIndex12 = "1012";
    public static readonly string _eventCodePayIndex13 = "1013";
    public static readonly string _eventCodePayIndex14 = "1014";
    public static readonly string _eventCodePayIndex15 = "1015";
}
