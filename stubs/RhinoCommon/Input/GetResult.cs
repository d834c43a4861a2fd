/*
 * Stand-in for RhinoCommon's Rhino.Input.GetResult (with Rhino's values) and the getters of
 * Rhino.Input.Custom. There is no viewport to pick in: GetObject takes the objects selected before
 * the command, and GetInteger reads its answer as one line of standard input.
 */
using System;
using System.Globalization;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Input
{
    public enum GetResult
    {
        NoResult = 0,
        Cancel = 1,
        Nothing = 2,
        Number = 4,
        Object = 12,
    }
}

namespace Rhino.Input.Custom
{
    public class GetObject
    {
        private string m_prompt;
        private bool m_preSelect;
        private ObjRef[] m_objects = Array.Empty<ObjRef>();

        public void SetCommandPrompt(string prompt) => m_prompt = prompt;

        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) => m_preSelect = enable;

        public int ObjectCount => m_objects.Length;

        public ObjRef[] Objects() => (ObjRef[])m_objects.Clone();

        /// <summary>
        /// Takes the selected objects of the active document when pre-selection is on and their
        /// number fits the limits (a maximum of 0 means no limit). Otherwise Rhino would let the
        /// user pick, which cannot happen here, so the prompt is shown and the get is cancelled.
        /// </summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            RhinoObject[] selected = m_preSelect && RhinoDoc.ActiveDoc != null
                ? RhinoDoc.ActiveDoc.Objects.Where(o => o.IsSelected(false) != 0).ToArray()
                : Array.Empty<RhinoObject>();
            if (selected.Length == 0 || selected.Length < minimumNumber || (maximumNumber > 0 && selected.Length > maximumNumber))
            {
                RhinoApp.WriteLine($"{m_prompt}: no suitable pre-selected objects, and objects cannot be picked here");
                m_objects = Array.Empty<ObjRef>();
                return GetResult.Cancel;
            }
            m_objects = selected.Select(o => new ObjRef(o)).ToArray();
            return GetResult.Object;
        }
    }

    public class GetInteger
    {
        private string m_prompt;
        private int? m_default;
        private int m_number;
        private Func<int, bool> m_lower = n => true;
        private Func<int, bool> m_upper = n => true;

        public void SetCommandPrompt(string prompt) => m_prompt = prompt;

        public void SetDefaultInteger(int defaultValue) => m_default = defaultValue;

        public void SetLowerLimit(int lowerLimit, bool strictlyGreaterThan) =>
            m_lower = n => strictlyGreaterThan ? n > lowerLimit : n >= lowerLimit;

        public void SetUpperLimit(int upperLimit, bool strictlyLessThan) =>
            m_upper = n => strictlyLessThan ? n < upperLimit : n <= upperLimit;

        public int Number() => m_number;

        /// <summary>
        /// Prints the prompt and reads one line of standard input: an empty line takes the
        /// default (Nothing without one), an integer within the limits gives Number, and anything
        /// else, or the end of input, cancels.
        /// </summary>
        public GetResult Get()
        {
            Console.Write(m_default.HasValue ? $"{m_prompt} <{m_default}>: " : $"{m_prompt}: ");
            string line = Console.In.ReadLine();
            Console.WriteLine(line ?? "");
            if (line == null) return GetResult.Cancel;
            if (line.Trim().Length == 0)
            {
                if (!m_default.HasValue) return GetResult.Nothing;
                m_number = m_default.Value;
                return GetResult.Number;
            }
            if (!int.TryParse(line.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) || !m_lower(n) || !m_upper(n))
                return GetResult.Cancel;
            m_number = n;
            return GetResult.Number;
        }
    }
}
