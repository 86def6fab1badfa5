<?xml version="1.0" encoding="utf-8"?>
<gml:FeatureCollection xmlns:gml="http://www.opengis.net/gml">
  <gml:featureMember><Report><TYPE>Tornado</TYPE><MAG>1</MAG><gml:pointProperty><gml:Point><gml:coordinates>-97.6000,35.2000</gml:coordinates></gml:Point></gml:pointProperty></Report></gml:featureMember>
  <gml:featureMember><Report><TYPE>Hail</TYPE><MAG>1.75</MAG><gml:pointProperty><gml:Point><gml:coordinates>-97.5200,35.1100</gml:coordinates></gml:Point></gml:pointProperty></Report></gml:featureMember>
  <gml:featureMember><Report><TYPE>Wind</TYPE><MAG>65</MAG><gml:pointProperty><gml:Point><gml:coordinates>-97.4400,35.2200</gml:coordinates></gml:Point></gml:pointProperty></Report></gml:featureMember>
</gml:FeatureCollection>
