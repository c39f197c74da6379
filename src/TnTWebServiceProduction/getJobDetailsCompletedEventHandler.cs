namespace TnTWebServiceProduction {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void getJobDetailsCompletedEventHandler(object sender, getJobDetailsCompletedEventArgs e);
}
