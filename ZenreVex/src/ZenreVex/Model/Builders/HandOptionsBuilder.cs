/*
 * Turns a flat argument list of alternating keys and values into a dictionary, e.g. Build(p, 5, q,
 * 0.5) gives p mapped to 5.0 and q to 0.5.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using dalbeRel;
using h2ncoreNet;

namespace ZenreVex.Model.Builders
{
    public class HandOptionsBuilder
    {
        public static Dictionary<HandOptionParameters, double> Build(params object[] pars)
        {
            if (pars == null) return new Dictionary<HandOptionParameters, double>();

            var d = new Dictionary<HandOptionParameters, double>();
            // An odd-length list throws at pars[i + 1], and a repeated key throws from Add.
            for (var i = 0; i < pars.Length; i+=2)
            {
                d.Add((HandOptionParameters) pars[i], Convert.ToDouble(pars[i + 1]));
            }

            return d;
        }
    }
}
