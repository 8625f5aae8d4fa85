using System;
using System.Collections.Generic;

namespace RaltaLia.Windows.GuiComponents._3D
{
    /// <summary>
    /// Describes a circular table ( like for values of radius at angles
    /// from 0 to 359 degrees ) with two points and an indefinite increment
    /// and maximum
    /// </summary>
    [Serializable()]
    public class LVCircularTable : System.Runtime.Serialization.ISerializable, ICloneable
    {
        #region Members

        // Table
        protected float[] mTable;
        // Maximum and increment
        protected float mMax = 1;
        protected float mIncrement = 1;

        #endregion
        #region Builder
        /// <summary>
        /// Builder that specifies the parameters of the table, Max and Increment
        /// </summary>
        /// <param name="aMax">The maximum of the table</param>
        /// <param name="aIncrement">the increment</param>
        public LVCircularTable(float aMax, float aIncrement)
        {
            mMax = aMax;
            // A zero increment gives an infinite ratio whose int cast is undefined; increments
            // must be positive.
            mIncrement = aIncrement;
            // Initialise Table
            CreateTable();
        }
        /// <summary>
        /// Serializable table builder
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public LVCircularTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Get parameters
            mMax = (float)info.GetValue("mMax", typeof(float));
            mIncrement = (float)info.GetValue("mIncrement", typeof(float));

            // Initialise Table
            CreateTable();

            // Set Values
            for (int i = 0; i < mTable.Length; i++)
            {
                // Table length comes from the stored Max and Increment, so values must be saved
                // with the same pair.
                mTable[i] = (float)info.GetValue("mTable" + i.ToString(), typeof(float));
            }
        }
        #endregion

        /// <summary>
        /// Serializes this table
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Store max and increment
            info.AddValue("mMax", mMax);
            info.AddValue("mIncrement", mIncrement);

            // Store Table
            for (int i = 0; i < mTable.Length; i++)
            {
                // One entry per slot named mTable0, mTable1 and so on, read back in the same
                // order.
                info.AddValue("mTable" + i.ToString(), mTable[i]);
            }
        }
        #region Properties
        // Table's maximum
        public float Max
        {
            get { return mMax; }
            set
            {
                // Resizing drops all stored values; the new table is all zeros.
                mMax = value;
                CreateTable();
            }
        }
        // Table's increment
        public float Increment
        {
            get { return mIncrement; }
            set
            {
                mIncrement = value;
                CreateTable();
            }
        }
        #endregion

        #region Utility Methods
        // Create the table
        protected void CreateTable()
        {
            mTable = new float[((int)(mMax / mIncrement))];
        }
        #endregion
        #region Get/Set Methods
        /// <summary>
        /// This definition allows getting and setting value on a specific point in the table.
        /// You can find it with an angle or a specific index
        /// </summary>
        /// <param name="aYAngle">Angle of the searched value ( EssaysTable[ Angle ] )</param>
        /// <returns>The value corresponding to the angle</returns>
        public float this[float aIndex]
        {
            // Angles wrap: with Max 360 and Increment 10, angle 370 goes to slot 1 and -10 goes to
            // slot 35.
            get
            {
                // Calculate index
                int i = ((int)((aIndex) / mIncrement)) % ((int)((mMax) / mIncrement));
                // If the angle is negative, May be it will create an error
                if (i < 0)
                    i += (int)(mMax / mIncrement);
                // return corresponding index
                return mTable[i];
            }
            set
            {
                // Calculate index
                int i = ((int)((aIndex) / mIncrement)) % ((int)((mMax) / mIncrement));
                // If the angle is negative, May be it will create an error
                if (i < 0)
                    i += (int)(mMax / mIncrement);
                // Set index
                mTable[i] = value;
            }
        }
        #endregion
        #region ICloneable Members

        public int GetLength()
        {
            // Returns 0 rather than dividing by zero when the increment is zero.
            if (mTable != null && mIncrement != 0)
                return (int)(mMax / mIncrement);
            return 0;
        }

        public object Clone()
        {
            LVCircularTable t = new LVCircularTable(mMax, mIncrement);
            // Deep copy of values; both tables have equal length since they share Max and
            // Increment.
            mTable.CopyTo(t.mTable, 0);
            return t;
        }
        #endregion
    }
}
