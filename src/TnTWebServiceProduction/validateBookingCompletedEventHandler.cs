namespace TnTWebServiceProduction {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void validateBookingCompletedEventHandler(object sender, validateBookingCompletedEventArgs e);
}
