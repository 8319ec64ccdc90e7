using System;
using System.Collections.Generic;
using System.Reflection;

namespace BulletOnRails4NET.Models
{
    /// <summary>
    /// Controls a Control Break Loop.
    /// </summary>
    /// <typeparam name="T_READRECORD">The type of record being read.</typeparam>
    /// <typeparam name="T_PROCESSRECORD">The type of record to use when processing.</typeparam>
    /// <typeparam name="T_CONTROL_KEY_TYPE">The type of Control attribute used to trigger Control Breaks.</typeparam>
    public class ControlBreakLoop<T_READRECORD, T_PROCESSRECORD, T_CONTROL_KEY_TYPE> where T_CONTROL_KEY_TYPE : IComparable
    {

        /// This is the collection of records to read.
        private IEnumerable<T_READRECORD> _records;

        /// <summary>
        /// This is the record used to process results; it typically defines variables used to calculate the desired results.
        /// </summary>
        private T_PROCESSRECORD _record_for_process;

        /// <summary>
        /// This is the key attribute that triggers a Control Break.
        /// </summary>
        private PropertyInfo _control_property;

        /// <summary>
        /// This is the Beginning Control Break process, called by 'OnBeginControlBreak'.
        /// </summary>
        private OnBeginControlBreakDelegate _on_begin_control_break;

        /// <summary>
        /// This is the Ending Control Break process, called by 'OnEndControlBreak'.
        /// </summary>
        private OnEndControlBreakDelegate _on_end_control_break;

        /// <summary>
        /// This is the Detail process, called by 'DoLoop'.
        /// </summary>
        private OnDetailDelegate _on_detail;

        public OnBeginControlBreakDelegate OnBeginControlBreak { get => _on_begin_control_break; set => _on_begin_control_break = value; }
        public OnEndControlBreakDelegate OnEndControlBreak { get => _on_end_control_break; set => _on_end_control_break = value; }
        public OnDetailDelegate OnDetail { get => _on_detail; set => _on_detail = value; }

        /// <summary>
        /// Create a new 'ControlBreakLoop' to do work on the specified collection of records.
        /// </summary>
        /// <param name="records">The collection of records to read.</param>
        /// <param name="record_for_process">The object to use to process records.</param>
        /// <param name="control_property_name">The name of the Control attribute.</param>
        public ControlBreakLoop(IEnumerable<T_READRECORD> records, T_PROCESSRECORD record_for_process, string control_property_name)
        {
            _records = records;
            // One process object is shared by every group, so the callbacks must reset it at each
            // begin.
            _record_for_process = record_for_process;
            // The name must match a public instance property of T_READRECORD; otherwise this
            // yields null and DoLoop fails on the first record.
            _control_property = typeof(T_READRECORD).GetProperty(control_property_name);
        }

        /// <summary>
        /// Do the actual Control Break Loop.  Call 'OnBeginControlBreak', 'OnEndControlBreak', and 'OnDetail' accordingly.
        /// </summary>
        public void DoLoop()
        {
            bool is_first_record = true;
            T_CONTROL_KEY_TYPE current_control_value = default(T_CONTROL_KEY_TYPE);
            T_CONTROL_KEY_TYPE next_control_value;
            T_READRECORD previous_record = default(T_READRECORD);

            foreach (T_READRECORD record in _records)
            {
                // The cast unboxes, so a value-type key must match the property type exactly; an
                // int property with a long key type throws InvalidCastException.
                next_control_value = (T_CONTROL_KEY_TYPE)_control_property.GetValue(record);

                // The first-record flag short-circuits the comparison, so the default starting key
                // is never compared. Groups are runs of adjacent equal keys, so records must
                // arrive sorted: keys A, A, B, A give three groups.
                if (is_first_record || !Equals(current_control_value, next_control_value))
                {
                    if (is_first_record)
                    {
                        is_first_record = false;
                    }
                    else
                    {
                        // The finished group's end runs before the new group's begin, so its
                        // totals can be read before they are reset.
                        this.OnEndControlBreak(previous_record, _record_for_process);
                    }
                    this.OnBeginControlBreak(record, _record_for_process);
                    current_control_value = next_control_value;
                }

                // All three delegates must be assigned before DoLoop runs on non-empty input,
                // since they are called directly.
                this.OnDetail(record, _record_for_process);
                // Kept so the end callback gets the group's last record rather than the first
                // record of the next group.
                previous_record = record;
            }

            // Wrap-up for last record.
            if (!is_first_record)
            {
                // An empty collection never clears the flag, so no callback runs at all.
                this.OnEndControlBreak(previous_record, _record_for_process);
            }
        }

        /// <summary>
        /// A Delegate to process the Beginning of a Control Break.  This delegate takes two arguments,
        /// the first record in this 'cluster' and the record to use to process.
        /// </summary>
        /// <param name="record_beginning">The first record in the 'cluster' which triggered this Control Break.</param>
        /// <param name="record_processing">The object to use to process this Control Break.</param>
        public delegate void OnBeginControlBreakDelegate(T_READRECORD record_beginning, T_PROCESSRECORD record_processing);


        /// <summary>
        /// A Delegate to process Detail Lines.  This delegate takes two arguments,
        /// the current record being processed, and the record to use to process.
        /// </summary>
        /// <param name="current_record">The current record being processed.</param>
        /// <param name="record_processing">The object to use to process this Control Break.</param>
        public delegate void OnDetailDelegate(T_READRECORD current_record, T_PROCESSRECORD record_processing);

        /// <summary>
        /// A Delegate to process the Ending of a Control Break.  This delegate takes two arguments,
        /// the last record in this 'cluster' and the record to use to process.
        /// </summary>
        /// <param name="record_ending">The last record in the 'cluster' which triggered this Control Break.</param>
        /// <param name="record_processing">The object to use to process this Control Break.</param>
        public delegate void OnEndControlBreakDelegate(T_READRECORD record_ending, T_PROCESSRECORD record_processing);
    }
}
