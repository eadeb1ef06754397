/*
 * The server's answer codes. ProductContentPage imports its static members with a using static; the
 * app reads none of them, so it holds none.
 */
namespace BelreNo.Constants
{
    public class ApiResponseCodeConstant
    {
    }
}
