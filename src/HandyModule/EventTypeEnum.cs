namespace HandyModule
{
    /// <summary>
    /// Kind of camera trigger that a message or a received image belongs to.
    /// </summary>
    public enum EventTypeEnum
    {
        //單張觸發
        TriggerSingle,
        //多張觸發
        TriggerMultiple
    }
}
