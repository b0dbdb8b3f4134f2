// The files that write Delegates.SetString with only "using Quamelor.BaseDALMERA;" reach the
// delegates namespace through this alias.
global using Delegates = Quamelor.BaseDALMERA.Delegates;
