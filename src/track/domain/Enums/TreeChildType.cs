namespace track.domain.Enums
{
    public enum TreeChildType
    {
        /// <summary>
        /// By declaration order Department is 0 and Employee is 1.
        /// </summary>
        Department,
        Employee
    }
}
