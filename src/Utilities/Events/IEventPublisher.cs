namespace DeepL.Utilities.Events
{
    public interface IEventPublisher
    {
        /// <summary>
        /// Hands a statistic on to the client's event handling.
        /// </summary>
        void Publish<TEvent>(TEvent statistic);
    }
}
