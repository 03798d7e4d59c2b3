namespace track.domain.Enums
{
    /// <summary>TrainingCourse.deliveryType.</summary>
    public enum TrainingDeliveryType
    {
        /// <summary>
        /// Implicit values: Presential is 0 and Online is 1, so keep this order.
        /// </summary>
        Presential,
        Online
    }
}
