/*
 * Pooled event that carries an id and three typed values, filled by the three-value Fire; Init
 * returns the instance for chaining, and Clear resets all four fields to defaults so a pooled
 * instance holds no references.
 */
namespace Framework.Runtime
{
    public class EventData<T, K, M> : GameEventArgs
    {
        private int EventId;

        public override int Id => EventId;
        public T DataT { get; private set; }
        public K DataK { get; private set; }
        public M DataM { get; private set; }


        public EventData<T, K, M> Init(int eventId, T t, K k, M m)
        {
            EventId = eventId;
            DataT = t;
            DataK = k;
            DataM = m;
            return this;
        }

        public override void Clear()
        {
            EventId = 0;
            DataT = default(T);
            DataK = default(K);
            DataM = default(M);
        }
    }
}
