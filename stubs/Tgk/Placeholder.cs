namespace Tgk.Core { }
