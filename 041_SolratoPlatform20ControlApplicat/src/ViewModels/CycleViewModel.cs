using System;
using System.Collections.Generic;
using System.Globalization;

using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    /// <summary>
    /// Provides specific methods and common properties for a Cycle.
    /// Together with a Cycle and the possibility of caching data for the Cycle it represents.
    /// </summary>
    public class CycleViewModel : ValidationBase, IComparable<CycleViewModel>
    {
        private Cycle _cycle;
        private bool _isSelected;

        /// <summary>
        /// Gets a value that indicates whether the cycle has been disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Fixed at construction; ordering, equality and the hash code all depend on it, so it must
        /// not change while the instance sits in a sorted or hashed collection.
        /// </summary>
        public int CycleNumber { get; private set; }

        public string AutomationId
        {
            get
            {
                return "Cycle " + CycleNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        public int CycleId
        {
            // Zero stands in for a cycle view model built from a number only, which has no Cycle
            // yet.
            get { return ((Cycle != null) ? Cycle.CycleId : 0); }
        }

        /// <summary>
        /// Gets or sets the cycle.
        /// </summary>
        public Cycle Cycle
        {
            get { return _cycle; }
            set
            {
                // Only IsStarted is raised here; CycleId and ChartTitle also read Cycle but get no
                // change notification.
                if (_cycle != value)
                {
                    _cycle = value;
                    RaisePropertyChanged(() => IsStarted);
                }
            }
        }

        public string ChartTitle
        {
            get { return Cycle?.StepName ?? string.Empty; }
        }

        /// <summary>
        /// Gets the report points list.
        /// </summary>
        
        public List<ReportPointViewModel> ReportPoints { get; private set; }

        /// <summary>
        /// Gets the list of sensorgrams.
        /// </summary>
        
        public List<Curve> SensorgramCurves { get; private set; }

        /// <summary>
        /// Gets the list of visible sensorgrams.
        /// </summary>
        
        public List<Curve> VisibleSensorgramCurves { get; private set; }

        /// <summary>
        /// Occurs when the visible sensorgram curves should be set.
        /// </summary>
        /// <param name="curves">The curves.</param>
        public void SetVisibleSensorgramCurves(List<Curve> curves)
        {
            // The target list is cleared and refilled in place rather than replaced, so anyone
            // holding a reference to VisibleSensorgramCurves sees the new contents.
            if (curves == null)
            {
                throw new ArgumentNullException("curves");
            }

            VisibleSensorgramCurves.Clear();

            foreach (var curve in curves)
            {
                VisibleSensorgramCurves.Add(curve);
            }            
        }

        /// <summary>
        /// Gets the list of non-sensorgrams.
        /// </summary>
        
        public List<Curve> NonSensorgramCurves { get; private set; }

        /// <summary>
        /// Gets the list of visible non-sensorgrams.
        /// </summary>
        
        public List<Curve> VisibleNonSensorgramCurves { get; private set; }

        /// <summary>
        /// Sets the visible non sensorgram curves.
        /// </summary>
        /// <param name="curves">The curves.</param>
        public void SetVisibleNonSensorgramCurves(List<Curve> curves)
        {
            if (curves == null)
            {
                throw new ArgumentNullException("curves");
            }

            // Cleared and refilled in place, like the sensorgram list, so existing references stay
            // valid.
            VisibleNonSensorgramCurves.Clear();

            foreach (var curve in curves)
            {
                VisibleNonSensorgramCurves.Add(curve);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CycleViewModel"/> is selected.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (value != _isSelected)
                {
                    // The flag is stored before initiation runs, and selecting or deselecting both
                    // trigger it; initiation itself runs at most once.
                    _isSelected = value;
                    //if the first time is selected, add the curves accordingly
                    InitiateCycleViewModel();
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsInitiated { get; set; }

        public bool IsStarted => Cycle != null;

        public CycleViewModel(int cycleNumber)
        {
            // A view model built from a number alone has no Cycle to read curves from, so it is
            // marked initiated to keep InitiateCycleViewModel from touching a null Cycle.
            IsInitiated = true;
            CycleNumber = cycleNumber;
            SensorgramCurves = new List<Curve>();
            NonSensorgramCurves = new List<Curve>();
            VisibleSensorgramCurves = new List<Curve>();
            VisibleNonSensorgramCurves = new List<Curve>();
            ReportPoints = new List<ReportPointViewModel>();
        }

        /// <summary>
        /// The null check runs inside the chained constructor call, so a null cycle is rejected
        /// before its CycleNumber is read and cast to int.
        /// </summary>
        public CycleViewModel(Cycle cycle)
            : this(PassThroughNonNull(cycle).CycleNumber)
        {
            Cycle = cycle;
            // Reset to false after the chained constructor set it true, so the curves are loaded
            // lazily the first time the cycle is selected.
            IsInitiated = false;
        }

        private static Cycle PassThroughNonNull(Cycle cycle)
        {
            if (cycle == null)
            {
                throw new ArgumentNullException("cycle");
            }

            return cycle;
        }

        /// <summary>
        /// Sorts each curve of the cycle into the sensorgram or non-sensorgram list and wraps its
        /// report points. The lists are appended to, so this must not run twice; IsInitiated guards
        /// that.
        /// </summary>
        private void InitiateCycleViewModel()
        {
            if (IsInitiated)
            {
                return;
            }

            // Locks the cycle's curve collection and each curve so that code writing to them under
            // the same locks cannot change them mid-enumeration.
            lock (Cycle.Curves)
            {
                foreach (var curveViewModel in Cycle.Curves)
                {
                    lock (curveViewModel)
                    {
                        if (curveViewModel.IsSensorgramCurve())
                        {
                            SensorgramCurves.Add(curveViewModel);
                        }
                        else
                        {
                            NonSensorgramCurves.Add(curveViewModel);
                        }

                        foreach (var reportPoint in curveViewModel.ReportPoints)
                        {
                            ReportPoints.Add(new ReportPointViewModel(curveViewModel, reportPoint));
                        }
                    }
                }
            }

            // Set only after every curve is processed; if an exception escapes, the next selection
            // retries, and curves already added are added again.
            IsInitiated = true;
        }

        public string DisplayName
        {
            get
            {
                return CycleNumber.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other"> The <see cref="CycleViewModel"/> to compare with this object.</param>
        /// <returns> Value indicates less, equal or greater compared to
        /// the given object of same type.</returns>
        public int CompareTo(CycleViewModel other)
        {
            // Ordering and equality use CycleNumber alone, so two view models for different Cycle
            // objects with the same number are equal. A null other sorts before this instance.
            if (other != default(CycleViewModel))
            {
                if (CycleNumber < other.CycleNumber)
                {
                    return -1;
                }

                return CycleNumber == other.CycleNumber ? 0 : 1;
            }

            return 1;
        }

        /// <summary>
        /// Compares the specified left.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        public static int Compare(CycleViewModel left, CycleViewModel right)
        {
            // The object casts avoid the overloaded == operator, which would call back into Equals
            // and CompareTo.
            if (left == (object)right)
            {
                return 0;
            }

            // Null sorts first: Compare(null, x) is -1 and Compare(x, null) is 1.
            return (object)left == null ? -1 : left.CompareTo(right);
        }

        /// <summary>
        /// Returns true if the specified <see cref="CycleViewModel"/> object are equal.
        /// </summary>
        /// <param name="left">First <see cref="CycleViewModel"/> object.</param>
        /// <param name="right"> Second <see cref="CycleViewModel"/> object.</param>
        /// <returns> True if equal, otherwise false.</returns>
        public static bool operator ==(CycleViewModel left, CycleViewModel right)
        {
            // The cast avoids recursing into this operator; two nulls are equal and null never
            // equals an instance.
            if ((object)left == null)
            {
                return (object)right == null;
            }

            return left.Equals(right);
        }

        /// <summary>
        /// Returns true if the specified <see cref="CycleViewModel"/> object not are equal.
        /// </summary>
        /// <param name="left">First <see cref="CycleViewModel"/> object.</param>
        /// <param name="right"> Second <see cref="CycleViewModel"/> object.</param>
        /// <returns> True if equal, otherwise false.</returns>
        public static bool operator !=(CycleViewModel left, CycleViewModel right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Returns true if the specified <see cref="CycleViewModel"/> <c> left</c> object is less than the <c> right</c> object.
        /// </summary>
        /// <param name="left"> First <see cref="CycleViewModel"/> object.</param>
        /// <param name="right"> Second <see cref="CycleViewModel"/> object.</param>
        /// <returns> True if the <c> left</c> object is less than the <c> right</c> object, false otherwise.</returns>
        public static bool operator <(CycleViewModel left, CycleViewModel right)
        {
            return Compare(left, right) < 0;
        }

        /// <summary>
        /// Returns true if the specified <see cref="CycleViewModel"/> <c> left</c>
        /// object is greater than the <c> right</c> object.
        /// </summary>
        /// <param name="left"> First <see cref="CycleViewModel"/> object.</param>
        /// <param name="right"> Second <see cref="CycleViewModel"/> object.</param>
        /// <returns> True if the <c> left</c> object is greater than the <c> right</c> object, false otherwise.</returns>
        public static bool operator >(CycleViewModel left, CycleViewModel right)
        {
            return Compare(left, right) > 0;
        }

        public override bool Equals(object obj)
        {
            return !(obj is CycleViewModel other) ? false : CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which also looks only at CycleNumber.
            return CycleNumber;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Goes through the setter, so an IsStarted change is raised as part of
                    // disposal.
                    Cycle = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
