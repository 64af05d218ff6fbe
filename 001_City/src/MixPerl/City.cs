/*
 * Holds a Perl scalar for a MixPerl::City object, and gives Perl a default constructor the first
 * time the class is used.
 */
using System;
using PerlRuntime;

class __perl {
    public static Interpreter Interp = new Interpreter();
}

namespace MixPerl {
    public sealed class City {
        internal SV __SeLF;
        internal City(Object self, __PureProxy ignored) {
            __SeLF = (SV)self;
        }
        static City() {
            // The unless-defined guard keeps any new already defined in Perl; the fallback returns
            // an empty hash blessed into MixPerl::City.
            __perl.Interp.eval("*MixPerl::City::new = sub {bless {} => 'MixPerl::City'} unless defined &MixPerl::City::new");
        }
    }
}
