using System.Drawing;

namespace ObroRo.TrueCPRViewCtrl
{
    /// <summary>
    /// The grid that displays force.
    /// </summary>
    internal class ForceGrid : Grid 
    {
        #region Private fields and constants

        // LifeBand returns force in lb. This is a conversion coefficient.
        private const double ForceFactorLbToKg = 0.453_592_37;

        /// <summary>
        /// Converts raw force received from LifeBand into corrected anf scaled value.
        /// </summary>
        /// <param name="rawForce">The raw force value.</param>
        /// <returns>
        /// Corrected and scaled value.
        /// </returns>
        /// <remarks> The correction ensures that 9.1 Kg drives a 5cm CPR depth while the same force on a sofa
        /// drives no CPR depth.
        /// </remarks>
        private static double CorrectForce(double rawForce)
        {
            // Cubic correction applied to the raw lb value. A raw force of 0 still yields about
            // 1.187.
            var power2 = rawForce * rawForce;
            return 3.58994e-6*power2*rawForce + 
                   -0.001170953 *power2 + 
                   0.781931096 *rawForce + 
                   1.186922028;
        }

        #endregion

        #region Protected and internal methods

        protected override PointF ValueAndIndexToPointF(double value, int index, double xFactor, double yFactor, double zeroLevelY)
        {
            // The correction works on raw lb and the kg conversion follows, so swapping them
            // changes the result. Example: raw 0 gives 1.187 lb, about 0.538 kg.
            return base.ValueAndIndexToPointF(CorrectForce(value) * ForceFactorLbToKg, index, xFactor, yFactor, zeroLevelY);
        }

        #endregion
    }
}
