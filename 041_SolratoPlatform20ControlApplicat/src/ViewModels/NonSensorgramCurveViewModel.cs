namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    using System;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.DAL.Entity.Models;

    /// <summary>
    /// Wraps a Curve so the user can select it. Equality and ordering go by the curve's CurveId,
    /// not by reference.
    /// </summary>
    public class NonSensorgramCurveViewModel : ValidationBase, IComparable<NonSensorgramCurveViewModel>
    {
        private bool _isSelected;
        private Curve _curve;
        private bool _disposed;

        public event EventHandler SelectedChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="NonSensorgramCurveViewModel"/> class.
        /// </summary>
        /// <param name="curve">The sensorgram curve.</param>
        public NonSensorgramCurveViewModel(Curve curve)
        {
            Curve = curve;
        }

        /// <summary> Gets or sets a value indicating whether this instance is selected. </summary>
        /// <value> <c>true</c> if this instance is selected; otherwise, <c>false</c>. </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    // Subscribers get SelectedChanged before the property-change notification, and
                    // both come after the field holds the new value.
                    OnSelectedChanged();

                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected sensorgram curve.
        /// </summary>
        public Curve Curve
        {
            get
            {
                return _curve;
            }

            set
            {
                // A curve is replaced only when none is set yet, or when a non-null curve with a
                // different CurveId arrives. Once a curve is held, a null or a same-id curve
                // leaves it as it is.
                if (_curve == null || (value != null && value.CurveId != _curve.CurveId))
                {
                    _curve = value;
                    RaisePropertyChanged(() => Curve);
                }
            }
        }

        /// <summary>
        /// Called when selection changed.
        /// </summary>
        private void OnSelectedChanged()
        {
            // Once disposed, the selection still changes and notifies the property, but
            // SelectedChanged is no longer raised.
            if (_disposed)
            {
                return;
            }

            var handler = SelectedChanged;

            if (handler != null)
            {
                // The event args are passed as null, not EventArgs.Empty, so handlers must not
                // read them.
                handler(this, null);
            }
        }

        /// <summary> Compares this instance to another. </summary>
        /// <param name="other"> The other <see cref="NonSensorgramCurveViewModel"/> instance. </param>
        /// <returns> A relative comparison of this instance. </returns>
        public int CompareTo(NonSensorgramCurveViewModel other)
        {
            if (other == null)
            {
                // A null other sorts before this instance.
                return 1;
            }
            else if (Curve != null && other.Curve != null)
            {
                // Two view models compare as equal exactly when their curves share a CurveId.
                return Curve.CurveId.CompareTo(other.Curve.CurveId);
            }
            else
            {
                // When either curve is missing the result is always 1. Two such instances
                // therefore never compare equal.
                return 1;
            }
        }

        /// <summary> Compares one <see cref="NonSensorgramCurveViewModel"/> to another. </summary>
        /// <param name="left">  The left <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <param name="right"> The right <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <returns> A relative comparison of the individual parameters. </returns>
        public static int Compare(NonSensorgramCurveViewModel left, NonSensorgramCurveViewModel right)
        {
            // The reference check covers both-null and same-instance before anything is
            // dereferenced.
            if (ReferenceEquals(left, right))
            {
                return 0;
            }
            else if (left == null)
            {
                // A null left sorts first. A null right reaches CompareTo, which returns 1.
                return -1;
            }
            else
            {
                return left.CompareTo(right);
            }
        }

        /// <summary> Determines if two NonSensorgramCurveViewModel are equal. </summary>
        /// <param name="left">  The left <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <param name="right"> The right <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <returns> <c>true</c> if both are equal; otherwise, <c>false</c>. </returns>
        public static bool operator ==(NonSensorgramCurveViewModel left, NonSensorgramCurveViewModel right)
        {
            // ReferenceEquals is used because == here would call this operator again and recurse.
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }
            else
            {
                return left.Equals(right);
            }
        }

        /// <summary> Determines if two NonSensorgramCurveViewModel are not qual. </summary>
        /// <param name="left">  The left <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <param name="right"> The right <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <returns> <c>true</c> if both are not equal; otherwise, <c>false</c>. </returns>
        public static bool operator !=(NonSensorgramCurveViewModel left, NonSensorgramCurveViewModel right)
        {
            return !(left == right);
        }

        /// <summary> Determines if left NonSensorgramCurveViewModel is less than right NonSensorgramCurveViewModel. </summary>
        /// <param name="left">  The left <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <param name="right"> The right <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <returns> <c>true</c> if left is less than right; otherwise, <c>false</c>. </returns>
        public static bool operator <(NonSensorgramCurveViewModel left, NonSensorgramCurveViewModel right)
        {
            return Compare(left, right) < 0;
        }

        /// <summary>
        /// Determines if left NonSensorgramCurveViewModel is greater than right NonSensorgramCurveViewModel.
        /// </summary>
        /// <param name="left">  The left <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <param name="right"> The right <see cref="NonSensorgramCurveViewModel"/>. </param>
        /// <returns> <c>true</c> if left is greater than than right; otherwise, <c>false</c>. </returns>
        public static bool operator >(NonSensorgramCurveViewModel left, NonSensorgramCurveViewModel right)
        {
            return Compare(left, right) > 0;
        }

        /// <summary>
        /// Determines if specified <see cref="NonSensorgramCurveViewModel"/> is equal to this instance.
        /// </summary>
        /// <remarks>
        /// Must override since we're also overriding the GetHashCode(). See http://msdn.microsoft.com/en-us/library/336aedhh.aspx.
        /// </remarks>
        /// <param name="obj"> The <see cref="NonSensorgramCurveViewModel"/> to compare with current instance. </param>
        /// <returns> <c>true</c> if the specified instance is equal to the current instance; otherwise, <c>false</c>. </returns>
        public override bool Equals(object obj)
        {
            // The as-cast yields null for other types. The null test below goes through the
            // overloaded == and takes its ReferenceEquals branch.
            var other = obj as NonSensorgramCurveViewModel;

            if (other == null)
            {
                return false;
            }

            return this.CompareTo(other) == 0;
        }

        /// <summary> Gets the hash code. </summary>
        /// <returns> A hash code. </returns>
        public override int GetHashCode()
        {
            // The hash comes from DiodeRow and is 0 when there is no curve or no row.
            return Curve != null && Curve.DiodeRow.HasValue ? Curve.DiodeRow.Value : 0;
        }

        /// <summary> Disposes this instance. </summary>
        /// <param name="disposing"> <c>true</c> if disposing. </param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose skips the clean-up but still reaches the base call.
            if (!_disposed)
            {
                if (disposing)
                {
                    Curve = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
