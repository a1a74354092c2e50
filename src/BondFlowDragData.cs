/*
 * Carries a dragged bond cash-flow payload: a cluster, its flow records, and field descriptors
 * whose format string decides each value's type.
 */
using Aoc.Core;
using System;
using System.Collections.Generic;
using Aoc.CoreClient;
using Easychart.Finance;

namespace Solvelin.Ace.UI
{
    public class BondFlowDragData
    {
        public bool OnlyData = false;

        public struct FieldsDetails
        {
            public string Caption;

            public string Id;

            public string format;

            /// <summary>
            /// Returns null for a null or empty format. Otherwise only the lowercased first
            /// character counts: 't', 'd', 'y', 'h' or 'm' gives DateTime, and anything else gives
            /// double. For example, "dd/MM" gives DateTime and "#,##0" gives double.
            /// </summary>
            public Type GetDataType() {
                if (string.IsNullOrEmpty(format)) return (null);
                String tmp = format.ToLower();
                Type Result = null;
                switch (tmp[0])
                {
                    case '0':
                    case '#':
                    case 'n':
                        Result = typeof(double);
                        break;
                    case 't':
                    case 'd':
                    case 'y':
                    case 'h':
                    case 'm':
                        Result = typeof(DateTime);
                        break;
                    default:
                        Result = typeof(double);
                        break;
                }
                return (Result);
            }
        }

        public List<FieldsDetails> FieldsDetailsList = new List<FieldsDetails>();

        public ClientCluster ItemCluster { get; set; }

        public List<BondIntegrateFlowRec> Flow { get; set; }
    }
}
