/*
 * Holds one level's fixed set of numeric settings, which anyone can read but only Deserialize
 * sets. Serialize and Deserialize must visit the fields in the same order and with the same types:
 * four ints, then eight floats, then Stamina as an int. Moving or retyping a field on one side
 * shifts every value read after it.
 */
using Utility.Export;

namespace Game
{
    public class DataLevel : IDynamicData
    {
        public void Serialize(IDynamicPacket packet)
        {
            packet.Write(Id);
            packet.Write(Point);
            packet.Write(Scale);
            packet.Write(TriggerFactor);
            packet.Write(Cooldown);
            packet.Write(Enery);
            packet.Write(FlyDistance);
            packet.Write(Distance);
            packet.Write(Height);
            packet.Write(FlyDuration);
            packet.Write(HeadUIHeight);
            packet.Write(AnimationSpeed);
            packet.Write(Stamina);
        }

        public void Deserialize(IDynamicPacket packet)
        {
            // Each read must match the type written in Serialize: Point is read as Int32, while
            // Cooldown through AnimationSpeed are read as floats.
            Id = packet.ReadInt32();
            Point = packet.ReadInt32();
            Scale = packet.ReadInt32();
            TriggerFactor = packet.ReadInt32();
            Cooldown = packet.ReadFloat();
            Enery = packet.ReadFloat();
            FlyDistance = packet.ReadFloat();
            Distance = packet.ReadFloat();
            Height = packet.ReadFloat();
            FlyDuration = packet.ReadFloat();
            HeadUIHeight = packet.ReadFloat();
            AnimationSpeed = packet.ReadFloat();
            Stamina = packet.ReadInt32();
        }

        /// <summary>
        /// Does nothing, since no field here is a string for the reader to correct.
        /// </summary>
        public void CorrectString(StringFileReader reader)
        {
        }

        public int Id { get; private set; }

        public int Point { get; private set; }

        public int Scale { get; private set; }

        public int TriggerFactor { get; private set; }

        public float Cooldown { get; private set; }

        public float Enery { get; private set; }

        public float FlyDistance { get; private set; }

        public float Distance { get; private set; }

        public float Height { get; private set; }

        public float FlyDuration { get; private set; }

        public float HeadUIHeight { get; private set; }

        public float AnimationSpeed { get; private set; }

        public int Stamina { get; private set; }
    }
}
