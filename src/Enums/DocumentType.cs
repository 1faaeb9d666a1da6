namespace JaldeZo.Enums
{
    public enum DocumentType // ids sent from backend 
    {
        /// <summary>
        /// Underscores are digit separators only, so the value is 116020014.
        /// </summary>
        SupportingaAttachments = 116_020_014,
    }
}
