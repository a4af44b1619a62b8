namespace ProtoBuf
{
    /// <summary>
    /// A token representing a chunk of written data
    /// </summary>
    public struct SubItemToken
    {
        internal readonly int value;
        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
