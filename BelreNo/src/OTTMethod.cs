namespace BelreNo
{
    public delegate void OTTMethod();
}
