/*
 * Holds one shared regular expression pattern for matching URL text, with an optional http or
 * https prefix.
 */
namespace BriveTor.ASM.Common.Web
{
    public static class WebConstants
    {
        public static readonly string ValidUrlRegex = @"^(https?\://)?(((([\w-]+\.(?!\.))+[\w-]+)|[\w-]+?)(:\d{2,5})?)((/)(?!/)(([\w\-\.\?\,\'\\\+&amp;%\$#]*/?(?!/))*)?(([\d\w\.\%\+\-\=\&amp;\?\:\\\&quot;\'\,\\~\;]*/?(?!/))*))?$";
    }
}
